/*
 * Shared base for the snowball actions. Entry makes sure the snowball vehicle is equipped and
 * active, and each update hands the frame to the vehicle. Leaving tears the vehicle down only when
 * the next action is not another snowball or portal action, so the snowball survives moves between
 * those states.
 */
using UnityEngine;

public abstract class ActSnowball : IAction
{
    public ActSnowball(Avatar avatar, ActionCode stateName) : base(avatar, stateName)
    {
    }

    public override bool CanGetIn()
    {
        return true;
    }

    private VehicleSnowball snowball;
    public override void GetIn(params object[] list)
    {
        // Already riding: the active snowball is kept, but a pending snowball vehicle hit
        // re-equips it and is then consumed.
        if (avatar.ActiveVehicleType == VehicleType.SNOWBALL)
        {
            snowball = (VehicleSnowball)avatar.ActiveVehicle;

            if (flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.SNOWBALL)
            {
                snowball = (VehicleSnowball)avatar.EquipVehicle(VehicleType.SNOWBALL);
                flags.VehicleHitHandled();
            }
        }
        else
        {
            // Not riding yet: equip and activate the snowball, then clear any pending vehicle hit.
            snowball = (VehicleSnowball)avatar.EquipVehicle(VehicleType.SNOWBALL);
            snowball.VehicleActivated();

            flags.VehicleHitHandled();
        }
    }

    public override void GetOut()
    {
        // Reads the next action, so the state machine must already know the target state when
        // GetOut runs.
        if (!IsSnowballState(stateMahcine.GetNextActionState()))
        {
            snowball.VehicleDeactivated();
            avatar.UnequipVehicle();
            avatar.ResetAvatarTransform();
        }
    }

    public override void Update(float dt)
    {
        snowball.UpdateSnowball(dt);
    }

    /// <summary>
    /// Snowball and portal action codes; the safety spring also uses this test to decide whether to
    /// count an entry.
    /// </summary>
    public static bool IsSnowballState(ActionCode code)
    {
        return code == ActionCode.SnowballSliding ||
            code == ActionCode.SnowballJumping ||
            code == ActionCode.SnowballOnAir ||
            code == ActionCode.SnowballEquipJetpack ||
            code == ActionCode.PortalTransition ||
            code == ActionCode.PortalEnter ||
            code == ActionCode.PortalExit;
    }
}
