/*
 * Pickup that credits the player the count in skullies at skullyLocation; other avatars get
 * nothing.
 */
using UnityEngine;

public class ItemTreasure : ItemPickup
{
	public int				skullies = 10;
	public PickupLocationType	skullyLocation;

	protected override void OnPickedUp(Avatar avatar)
	{
		if (avatar.IsPlayer)
		{
            avatar.AddSkullies(skullies, skullyLocation);
        }
    }


}
