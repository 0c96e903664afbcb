/*
 * Swings a pendulum about its local z axis between -maxAngle and maxAngle at a steady frequency
 * degrees per second, reversing at each end. OnInit picks the start angle, random within the range
 * or startingPosition, then advances one step. Update advances one step per unpaused frame. A
 * player hit while in ActionCode.NONE gets the hit-wall response.
 */
using UnityEngine;

/// <summary>
/// Péndulo. No necesita de interacción con el jugador: rota continuamente comparado a un punto.
/// </summary>
public class ItemTrapPendulum : BaseItem
{
    // ////////////////////////////////////////////////////////////////////////
    // PUBLIC VARIABLES
    // ////////////////////////////////////////////////////////////////////////
    public Transform pendulum;

    // ////////////////////////////////////////////////////////////////////////
    // DATA SERIALIZABLE
    // ////////////////////////////////////////////////////////////////////////
    [DataSerializable]
    private float maxAngle = 45;
    /// <summary>
    /// Angular speed in degrees per second: at 3, a swing from 0 to 45 takes 15 seconds.
    /// </summary>
    [DataSerializable]
    private float frequency = 3;
    /// <summary>
    /// When true, OnInit ignores startingPosition and picks a random angle within ±maxAngle.
    /// </summary>
    [DataSerializable]
    private bool randomizeStart = false;
    /// <summary>
    /// Start angle in degrees, used when randomizeStart is false.
    /// </summary>
    [DataSerializable]
    private float startingPosition = 0;

    // ////////////////////////////////////////////////////////////////////////
    // PRIVATE VARIABLES
    // ////////////////////////////////////////////////////////////////////////
    private float dir = 1;
    /// <summary>
    /// Current angle in degrees, kept within ±maxAngle by UpdatePendulumRotation.
    /// </summary>
    private float angleVal = 0;

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnInit()
    {
        base.OnInit();

        if (randomizeStart)
        {
            angleVal = UnityEngine.Random.Range(-maxAngle, maxAngle);
        }
        else
        {
            angleVal = startingPosition;
        }

        // Applies the start angle at once, after one step of movement.
        UpdatePendulumRotation();
    }

    // ////////////////////////////////////////////////////////////////////////
    public void Update()
    {
        if (PauseManager.Pause)
            return;

        UpdatePendulumRotation();
    }

    // ////////////////////////////////////////////////////////////////////////
    private void UpdatePendulumRotation()
    {
        angleVal += dir * frequency * Time.deltaTime;
        // Overshoot is clamped back to the limit, so a long frame never carries the angle past
        // ±maxAngle.
        if (angleVal >= maxAngle)
        {
            dir *= -1;
            angleVal = maxAngle;
        }
        else if (angleVal <= -maxAngle)
        {
            dir *= -1;
            angleVal = -maxAngle;
        }

        pendulum.localRotation = Quaternion.Euler(0, 0, angleVal);
    }


    // ////////////////////////////////////////////////////////////////////////
    #region implemented abstract members of BaseItem

    // ////////////////////////////////////////////////////////////////////////
    public override void LoadDefaultParameters()
    {
        // Same values as the field initialisers.
        maxAngle = 45f;
        frequency = 3f;
        randomizeStart = false;
        startingPosition = 0;
    }

    // ////////////////////////////////////////////////////////////////////////
    public override void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("maxAngle", ref maxAngle);
        dataSerializer.Serialize("frequency", ref frequency);
        dataSerializer.Serialize("randomizeStart", ref randomizeStart);
        dataSerializer.Serialize("startingPosition", ref startingPosition);
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnRandomizeAttributes(DortanorRandom rnd)
    {
        // The random value becomes startingPosition, which OnInit uses as an angle in degrees when
        // randomizeStart is false.
        startingPosition = rnd.value;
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

    #endregion

}
