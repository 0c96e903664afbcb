/*
 * Raises a row of spikes when activated and lowers them one after another. OnItemActivated enters
 * Activating, and each unpaused update moves every spike up until the first reaches
 * deltaPositionY. The spikes then stay up for timeActivated seconds, and Deactivating lowers them
 * in array order, starting each one timeBetweenSpikesHide after the last. Reaching Idle calls
 * DeactivateItem. Per-spike offsets live in spikesMovement and are added to the positions captured
 * in Awake.
 */
using UnityEngine;

public class ItemTrapImpalerMat : ItemActivable
{
    // ////////////////////////////////////////////////////////////////////////
    // PUBLIC VARIABLES
    // ////////////////////////////////////////////////////////////////////////
    public Transform[] spikes;
    public float movementSpeed = 30;
    public float timeActivated = 2.0f;
    public float timeBetweenSpikesHide = 0.5f;
    /// <summary>
    /// Height the spikes rise by, in local units; every offset is clamped between 0 and this value.
    /// </summary>
    public float deltaPositionY;

    // ////////////////////////////////////////////////////////////////////////
    // PRIVATE VARIABLES
    // ////////////////////////////////////////////////////////////////////////
    private Vector3[] spikesStartingPosition;
    /// <summary>
    /// Current upward offset of each spike, matched index for index with spikes.
    /// </summary>
    private float[] spikesMovement;
    private float stateTime;
    private enum State
    {
        Idle,
        Activating,
        Activated,
        Deactivating
    }
    private State state;

    /// <summary>
    /// Highest index among the spikes being lowered; spikes beyond it stay up.
    /// </summary>
    private int hidingSpikesIndex;
    /// <summary>
    /// Countdown until the next spike joins the lowering.
    /// </summary>
    private float nextSpikeHideTime;

    // ////////////////////////////////////////////////////////////////////////
    public override void Awake()
    {
        base.Awake();

        spikesStartingPosition = new Vector3[spikes.Length];
        spikesMovement = new float[spikes.Length];

        for (int j = 0; j < spikes.Length; j++)
        {
            spikesStartingPosition[j] = spikes[j].localPosition;
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnItemActivated()
    {
        SwitchState(State.Activating);
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnItemActivableUpdate()
    {
        if (PauseManager.Pause)
            return;

        stateTime += Time.deltaTime;

        switch (state)
        {
            case State.Idle:

                break;

            case State.Activating:
                MoveAllSpikesUp();

                // The clamp lets the offset reach deltaPositionY exactly, so the equality can
                // hold; all spikes rise at the same rate, so the first to arrive means all have
                // arrived.
                if (spikesMovement[0] == deltaPositionY)
                    SwitchState(State.Activated);
                break;

            case State.Activated:
                if (stateTime >= timeActivated)
                {
                    // Lowering starts with only the first spike, and the zero countdown lets the
                    // second join on the first Deactivating frame.
                    hidingSpikesIndex = 0;
                    nextSpikeHideTime = 0;
                    SwitchState(State.Deactivating);
                }
                break;

            case State.Deactivating:
                MoveSpikesDown();

                // The last spike starts lowering last, so once its offset reaches zero all earlier
                // ones already have.
                if (spikesMovement[spikes.Length - 1] == 0.0f)
                    SwitchState(State.Idle);
                break;
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    private void MoveAllSpikesUp()
    {
        float deltaMovement = Time.deltaTime * movementSpeed;

        for (int j = spikesMovement.Length - 1; j >= 0; j--)
        {
            spikesMovement[j] = Mathf.Clamp(spikesMovement[j] + deltaMovement, 0.0f, deltaPositionY);
        }

        UpdateSpikesPosition();
    }

    // ////////////////////////////////////////////////////////////////////////
    private void MoveSpikesDown()
    {
        float deltaMovement = Time.deltaTime * movementSpeed;

        nextSpikeHideTime -= Time.deltaTime;
        // With 4 spikes and 0.5 seconds between starts, spikes 0 and 1 begin at once, and spikes 2
        // and 3 join about 0.5 and 1 second later.
        if (nextSpikeHideTime < 0 && hidingSpikesIndex + 1 < spikes.Length)
        {
            hidingSpikesIndex++;
            nextSpikeHideTime = timeBetweenSpikesHide;
        }
        for (int j = 0; j <= hidingSpikesIndex; j++)
        {
            spikesMovement[j] = Mathf.Clamp(spikesMovement[j] - deltaMovement, 0.0f, deltaPositionY);
        }

        UpdateSpikesPosition();
    }

    // ////////////////////////////////////////////////////////////////////////
    private void UpdateSpikesPosition()
    {
        for (int j = spikes.Length - 1; j >= 0; j--)
        {
            spikes[j].localPosition = spikesStartingPosition[j] + new Vector3(0, spikesMovement[j], 0);
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    private void SwitchState(State newState)
    {
        // Entering Idle returns the item to its inactive state through DeactivateItem.
        if (newState == State.Idle)
            DeactivateItem();

        state = newState;
        // stateTime restarts on every call, even when the state does not change.
        stateTime = 0.0f;
    }
}
