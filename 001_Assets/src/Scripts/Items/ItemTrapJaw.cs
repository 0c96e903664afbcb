/*
 * Opens and closes two jaw halves on a fixed loop driven by Update. It waits openedWaitTime while
 * open, slides both halves along local x to their closed positions over closedTime, waits
 * closedWaitTime, then slides back over openedTime. A single accumTime clock serves all four
 * states and is zeroed at each change. Awake and OnInit both restart the cycle at OPENED, and
 * OnInit also snaps the jaws open. A player hit while in ActionCode.NONE gets the hit-wall
 * response.
 */
using UnityEngine;

/// <summary>
/// Mandíbula que se abre y se cierra de pronto.
/// </summary>
public class ItemTrapJaw : BaseItem
{
    // ////////////////////////////////////////////////////////////////////////
    // PUBLIC VARIABLES
    // ////////////////////////////////////////////////////////////////////////
    public Transform leftJaw;
    public Transform rightJaw;
    /// <summary>
    /// Local x positions of each half when open and when closed; only x is driven, so y and z keep
    /// the transforms' own values.
    /// </summary>
    private float leftJawOpenedXPos = -11.0f;
    private float rightJawOpenedXPos = 21.0f;
    private float leftJawCloseXPos = 0.0f;
    private float rightJawCloseXPos = 10.0f;


    // ////////////////////////////////////////////////////////////////////////
    // DATA SERIALIZABLE
    // ////////////////////////////////////////////////////////////////////////

    [DataSerializable]
    private float openedWaitTime = 1.0f;

    /// <summary>
    /// Length in seconds of the OPENING slide from closed to open.
    /// </summary>
    [DataSerializable]
    private float openedTime = 3.0f;

    /// <summary>
    /// Seconds the jaws stay shut before opening.
    /// </summary>
    [DataSerializable]
    private float closedWaitTime = 1.0f;

    /// <summary>
    /// Length in seconds of the CLOSING slide.
    /// </summary>
    [DataSerializable]
    private float closedTime = 3.0f;

    // ////////////////////////////////////////////////////////////////////////
    // PRIVATE VARIABLES
    // ////////////////////////////////////////////////////////////////////////
    private float accumTime = 0;
    /// <summary>
    /// Scratch vector reused by GetVec; Vector3 is a struct, so each returned value is a copy.
    /// </summary>
    private Vector3 tempVec = Vector3.zero;


    internal enum State
    {
        OPENED,
        CLOSING,
        CLOSED,
        OPENING
    }
    internal State state = State.OPENED;

    // ////////////////////////////////////////////////////////////////////////
    public override void Awake()
    {
        base.Awake();

        accumTime = 0;
        state = State.OPENED;
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnInit()
    {
        // Restarting here makes a reused trap begin open, wherever its cycle stopped.
        accumTime = 0;
        state = State.OPENED;
        leftJaw.localPosition = GetVec(leftJawOpenedXPos, leftJaw.localPosition);
        rightJaw.localPosition = GetVec(rightJawOpenedXPos, rightJaw.localPosition);
        base.OnInit();
    }

    // ////////////////////////////////////////////////////////////////////////
    private Vector3 GetVec(float valX, Vector3 localVec)
    {
        // Replaces only x and keeps the caller's y and z.
        tempVec.x = valX;
        tempVec.y = localVec.y;
        tempVec.z = localVec.z;

        return tempVec;
    }

    // ////////////////////////////////////////////////////////////////////////
    private void Update()
    {
        switch (state)
        {
            case State.OPENED:
                {
                    accumTime += Time.deltaTime;

                    if (accumTime >= openedWaitTime)
                    {
                        accumTime = 0;
                        state = State.CLOSING;
                    }
                } break;
            case State.CLOSING:
                {
                    accumTime += Time.deltaTime;

                    // Mathf.Lerp clamps its fraction, so a last frame with accumTime past
                    // closedTime still lands on the closed position, e.g. 3.02 over 3 counts as 1.
                    float ratio = accumTime / closedTime;
                    leftJaw.localPosition = GetVec(Mathf.Lerp(leftJawOpenedXPos, leftJawCloseXPos, ratio), leftJaw.localPosition);
                    rightJaw.localPosition = GetVec(Mathf.Lerp(rightJawOpenedXPos, rightJawCloseXPos, ratio), rightJaw.localPosition);

                    // Time past closedTime is dropped when the clock restarts at zero.
                    if (accumTime >= closedTime)
                    {
                        accumTime = 0;
                        state = State.CLOSED;
                    }
                } break;
            case State.CLOSED:
                {
                    accumTime += Time.deltaTime;

                    if (accumTime >= closedWaitTime)
                    {
                        accumTime = 0;
                        state = State.OPENING;
                    }
                } break;
            case State.OPENING:
                {
                    accumTime += Time.deltaTime;

                    // Halfway through a 3 second slide the left jaw sits at -5.5 and the right at
                    // 15.5.
                    float ratio = accumTime / openedTime;
                    leftJaw.localPosition = GetVec(Mathf.Lerp(leftJawCloseXPos, leftJawOpenedXPos, ratio), leftJaw.localPosition);
                    rightJaw.localPosition = GetVec(Mathf.Lerp(rightJawCloseXPos, rightJawOpenedXPos, ratio), rightJaw.localPosition);

                    if (accumTime >= openedTime)
                    {
                        accumTime = 0;
                        state = State.OPENED;
                    }
                } break;
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    public override void Serialize(DataSerializer dataSerializer)
    {
        // Only the four timings are handed to the serializer.
        dataSerializer.Serialize("openedWaitTime", ref openedWaitTime);
        dataSerializer.Serialize("openedTime", ref openedTime);
        dataSerializer.Serialize("closedWaitTime", ref closedWaitTime);
        dataSerializer.Serialize("closedTime", ref closedTime);
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        // Only the player reacts, and only when its state machine reports no current action.
        if (avatar.IsPlayer)
        {
            ActionCode avatarState = avatar.avatarStateMachine.GetCurrentState();

            if (avatarState == ActionCode.NONE)
            {
                avatar.physics.SetSimulateHitWall();
            }
        }
    }
}
