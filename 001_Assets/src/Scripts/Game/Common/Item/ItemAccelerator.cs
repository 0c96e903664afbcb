/*
 * When a player avatar touches it, this item passes its timed speed, acceleration and gravity
 * multipliers, the reorient choice and its own rotation to the avatar's flags.
 */
using UnityEngine;

public class ItemAccelerator : BaseItem
{
	public float duration = 5;
	public float velocityMultiplier = 2;
	public float accelerationMultiplier = 2;
	public float gravityMultiplier = 1;
	public bool reorientAvatar = false;
	
	protected override void OnInit()
	{
		transform.localScale = Vector3.one;
	}
	
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		if(avatar is PlayerAvatar) avatar.flags.AcceleratorHit(duration, velocityMultiplier, accelerationMultiplier, gravityMultiplier, reorientAvatar, transform.rotation);
	}
}
