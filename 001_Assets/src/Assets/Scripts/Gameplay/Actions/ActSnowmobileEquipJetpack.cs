/*
 * Instant snowmobile action that runs the shared snowmobile entry, then equips the jetpack and
 * clears the pending vehicle hit.
 */
using UnityEngine;

public class ActSnowmobileEquipJetpack : ActSnowmobile
{
    public ActSnowmobileEquipJetpack(Avatar avatar) : base(avatar, ActionCode.SnowmobileEquipJetpack)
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
