/*
 * On initialization this item moves by spawnOffset. A player hit then starts a warp using the
 * avatar's early-start duration and speed.
 */
using UnityEngine;

public class ItemWarp : BaseItem
{
	public Vector3 spawnOffset;

	protected override void OnInit()
	{
		base.OnInit();
		trans.position += spawnOffset;
	}

	protected override void OnHitByAvatar( Avatar avatar, Collider collider ) {
		if( avatar.IsPlayer )
		{
			avatar.flags.WarpHit( avatar.attributes.EarlyStartDuration, avatar.attributes.EarlyStartSpeed, false );
		}
	}
}
