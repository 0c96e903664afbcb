/*
 * Instant snowball action that runs the shared snowball entry, then equips the jetpack and clears
 * the pending vehicle hit.
 */
using UnityEngine;

public class ActSnowballEquipJetpack : ActSnowball
{
    public ActSnowballEquipJetpack(Avatar avatar) : base(avatar, ActionCode.SnowballEquipJetpack)
    {
        instantAction = true;
    }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);
        avatar.EquipVehicle(VehicleType.JETPACK);
        flags.VehicleHitHandled();
    }
}
