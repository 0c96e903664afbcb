/*
 * On a player hit, a bird is spawned at this item's position and rotation, and the item returns to
 * its pool.
 */
using UnityEngine;

public class ItemSiteBird : BaseItem
{
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		if(avatar.IsPlayer)
		{
			BirdManager.Instance.AddBird(transform.position, transform.rotation);
			ReturnToPool();
		}
	}
}
