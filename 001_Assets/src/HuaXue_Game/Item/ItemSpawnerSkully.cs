/*
 * Spawner that, on player pickup, also credits one skully at the normal pickup location.
 */
using UnityEngine;

public class ItemSpawnerSkully : ItemSpawner
{
	protected override void OnPickedUp(Avatar avatar)
	{
		base.OnPickedUp(avatar);
		if (avatar.IsPlayer)
			ItemSkully.OnSkullyPickedUpByPlayer(avatar, PickupLocationType.normal);
	}
}
