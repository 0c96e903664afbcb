/*
 * Ghost jetpack state that takes the avatar's active vehicle as a jetpack on entry. When that
 * vehicle is present, the state activates it, runs its animations each frame and deactivates it on
 * exit; each call is skipped when the reference is null.
 */
using UnityEngine;

public class ActGhostUsingJetpack : IAction
{
    VehicleJetpack jetpack;

    public ActGhostUsingJetpack(Avatar avatar)
        : base(avatar, ActionCode.UsingJetpack)
    { }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        jetpack = (VehicleJetpack)avatar.ActiveVehicle;
        if (jetpack)
            jetpack.VehicleActivated();
    }

    public override void GetOut()
    {
        if (jetpack)
            jetpack.VehicleDeactivated();
    }

    public override void Update(float dt)
    {
        if (jetpack)
            jetpack.UpdateAnimations(dt);
    }
}
