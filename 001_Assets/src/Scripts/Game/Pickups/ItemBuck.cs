/*
 * On a player pickup, the avatar's collected buck count goes up by one.
 */
using UnityEngine;

public class ItemBuck : ItemPickup
{
	protected override void OnPickedUp(Avatar avatar)
	{
		if(avatar.IsPlayer)
		{
			avatar.flags.collectedBucks++;
		}
	}
}
