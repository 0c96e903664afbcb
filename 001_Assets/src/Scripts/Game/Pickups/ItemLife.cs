/*
 * Picking this item up has no effect on the avatar.
 */
using UnityEngine;

public class ItemLife : ItemPickup
{
    protected override void OnPickedUp(Avatar avatar)
    {
		if(avatar.IsPlayer)
		{
		}
    }
}
