/*
 * Instant state that equips a vehicle on entry: the vehicle stored by the last vehicle hit if
 * there is one, otherwise a PlasticBird. It then marks that hit as handled, so it is not picked up
 * again.
 */
using UnityEngine;
public class ActEquipBird : IAction
{
    public ActEquipBird(Avatar avatar)
        : base(avatar, ActionCode.EquipBird)
    {
        instantAction = true;
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        if (flags.vehicleHitVehicle != null)
            avatar.EquipVehicle(flags.vehicleHitVehicle);
        else
            avatar.EquipVehicle(VehicleType.PlasticBird);
        flags.VehicleHitHandled();
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
    }
}
