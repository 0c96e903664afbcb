/*
 * On a player hit, this item simulates a wall hit when the avatar allows it and reduces the
 * cooldown of an active vehicle.
 */
using UnityEngine;

public class ItemCrater : BaseItem
{
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		if(avatar.IsPlayer)
		{
			if(avatar.CanSimulateHitWall())
			{
				avatar.physics.SetSimulateHitWall();
			}

			if(avatar.ActiveVehicle != null)
			{
				avatar.reduceVehicleCDOnHitTrap();
			}
		}
	}
}
