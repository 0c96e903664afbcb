/*
 * Instant state that equips a Jetpack on entry and marks any pending vehicle hit as handled; it
 * does nothing on exit or per frame.
 */
using UnityEngine;
public class ActEquipJetpack : IAction
{
    public ActEquipJetpack(Avatar avatar)
        : base(avatar, ActionCode.EquipJetpack)
    {
        instantAction = true;
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        avatar.EquipVehicle(VehicleType.Jetpack);
        flags.VehicleHitHandled();
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
    }
}
