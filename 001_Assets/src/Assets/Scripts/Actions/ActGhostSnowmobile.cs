/*
 * Shared base for states that ride a snowmobile. GetIn makes sure a snowmobile is equipped and
 * caches its transform and resting local position. Update advances the snowmobile and drains
 * nitro. GetOut removes the vehicle only when the next state is not in the IsSnowballState set, so
 * moving between those states keeps the same vehicle. Subclasses call UpdatePitchRotationOnAir or
 * UpdateRollRotationOnFloor each frame; both read and write lastPosition and lastRotation, which
 * GetIn seeds from the avatar.
 */
using UnityEngine;


public abstract class ActSnowmobile : IAction
{
    const float MAX_PITCH_ROTATION_SPEED = 180;
    const float MAX_ROLL_ANGLE = 20;
    const float MAX_ROLL_PITCH_ANGLE = 10;
    const float VERTICAL_OSCILATION_LEN = 0.035f;
    const float VERTICAL_OSCILATION_OFFSET = 0.075f;
    const float VERTICAL_OSCILATION_WAVE_LEN = 12.5f;

    /// <summary>
    /// Seeded in GetIn and stored by both rotation updates. The air pitch changes only after the
    /// avatar has moved more than about 0.32 units (0.1 squared distance) from lastPosition.
    /// </summary>
    Vector3 lastPosition;
    Quaternion lastRotation;

    protected VehicleSnowmobile snowmobile;
    protected Transform snowmobileTransform;
    /// <summary>
    /// Resting local position captured on entry. Floor offsets are added to it each frame instead
    /// of piling up, and ResetRotation puts it back.
    /// </summary>
    protected Vector3 snowmobilePosition;

    public ActSnowmobile(Avatar avatar, ActionCode stateName) : base(avatar, stateName) { }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        if (avatar.ActiveVehicleType == VehicleType.Snowmobile)
        {
            snowmobile = (VehicleSnowmobile)avatar.ActiveVehicle;

            // If the player hit another snowmobile, replace the current one with a new one.
            if (flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.Snowmobile)
            {
                snowmobile = (VehicleSnowmobile)avatar.EquipVehicle(VehicleType.Snowmobile);
                flags.VehicleHitHandled();
            }
        }
        else
        {
            snowmobile = (VehicleSnowmobile)avatar.EquipVehicle(VehicleType.Snowmobile);
            snowmobile.VehicleActivated();
            flags.VehicleHitHandled();
        }

        snowmobileTransform = snowmobile.transform;
        snowmobilePosition = snowmobileTransform.localPosition;

        lastPosition = avatar.trans.position;
        lastRotation = avatar.trans.rotation;
    }

    public override void GetOut()
    {
        // The snowmobile is kept while moving on to another snowmobile state.
        if (!IsSnowballState(stateMahcine.GetNextActionState()))
        {
            snowmobile.VehicleDeactivated();
            avatar.UnequipVehicle();

            // The player is shielded for a while after he's lost the snowmobile.
            if (avatar.Alive)
                flags.SetDamageInvulnerabilityTime(attributes.VehicleLostInvulnerabilityTime);
        }
    }

    public override void Update(float dt)
    {
        snowmobile.UpdateSnowmobile(dt);

        // Example: fuel 0.05, dt 0.02 and a rate of 5 subtract 0.1, giving -0.05, which is clamped
        // to 0.
        if (flags.nitroFuel > 0)
        {
            flags.nitroFuel -= dt * attributes.NitroFuelConsumptionRate;
            if (flags.nitroFuel < 0)
                flags.nitroFuel = 0;
        }
    }

    protected void ResetRotation()
    {
        avatar.ResetAvatarTransform();
        snowmobileTransform.localRotation = Quaternion.identity;
        snowmobileTransform.localPosition = snowmobilePosition;
    }

    protected void UpdatePitchRotationOnAir(float dt)
    {
        if (snowmobileTransform == null)
            return;

        Vector3 position = avatar.trans.position;
        Vector3 vecDirection = position - lastPosition;

        // Avoid updating the rotation when the difference between this frame and the last
        // one is not big enough, since it causes the rotation to be updated wrongly.
        if (vecDirection.sqrMagnitude > 0.1f)
        {
            vecDirection = vecDirection.normalized;

            // Each call turns toward the travel direction by at most dt × 180, for example 3.6 at
            // dt 0.02.
            Quaternion rotation = MathUtils.RotateTowards(lastRotation, 
                Quaternion.LookRotation(vecDirection, Vector3.up), dt * MAX_PITCH_ROTATION_SPEED);
            snowmobileTransform.rotation = rotation;

            lastPosition = position;
            lastRotation = rotation;
        }
    }

    protected void UpdateRollRotationOnFloor(float dt)
    {
        if (snowmobileTransform == null)
            return;

        Vector3 position = avatar.trans.position;

        // Calculate the roll angle of the snowmobile.
        float angle = MathUtils.AngleSigned(avatar.trans.forward, 
            avatar.physics.lastChunkBelowHitInfo.hitForward,
            avatar.physics.lastChunkBelowHitInfo.hitNormal);

        angle = Mathf.Clamp(angle, -MAX_ROLL_ANGLE, MAX_ROLL_ANGLE);

        // Add a little bit of pitch based on the roll.
        float pitch = -Mathf.Abs(angle / MAX_ROLL_ANGLE) * MAX_ROLL_PITCH_ANGLE;

        // Pitch grows with the size of the roll in either direction: a roll of ±20 gives -10, and
        // ±10 gives -5.
        Quaternion rotation = Quaternion.AngleAxis(pitch, Vector3.right)
            * Quaternion.AngleAxis(angle, Vector3.forward);

        snowmobileTransform.localRotation = rotation;

        // Calculate the position of the snowmobile.
        float heightDiff = Mathf.Max((avatar.avatarGameObjectDefaultPosition 
            - snowmobile.dockBoneOffset).y, 0);

        // The vehicle bobs by ±0.035 along x + z with a period of 2π × 12.5, about 78.5 units. It
        // is lowered by 0.075 and raised by any positive height between the avatar's default
        // position and the dock bone offset.
        snowmobileTransform.localPosition = snowmobilePosition 
            + Vector3.up * VERTICAL_OSCILATION_LEN * 
                Mathf.Sin((position.x + position.z) / VERTICAL_OSCILATION_WAVE_LEN)
            - Vector3.up * VERTICAL_OSCILATION_OFFSET
            +  Vector3.up * heightDiff;

        lastPosition = position;
        lastRotation = snowmobileTransform.rotation;
    }

    /// <summary>
    /// GetOut keeps the vehicle only for these codes, so a new snowmobile state must be listed
    /// here, or switching to it unequips the snowmobile.
    /// </summary>
    public static bool IsSnowballState(ActionCode code)
    {
        return code == ActionCode.SnowballDoubleJumping ||
            code == ActionCode.SnowballJumping ||
            code == ActionCode.SnowballSliding ||
            code == ActionCode.SnowballBraking ||
            code == ActionCode.SnowballGrinding||
            code == ActionCode.SnowballGrindingJumping ||
            code == ActionCode.SnowballHitWall ||
            code == ActionCode.SnowmobileUsingNitro ||
            code == ActionCode.SnowballOnAir ||
            code == ActionCode.SnowballSprinting;
    }
}
