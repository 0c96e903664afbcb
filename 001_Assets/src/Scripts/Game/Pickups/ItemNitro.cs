/*
 * Adds fuel to a player's nitro and clamps the total to 0–100. For example, 90 plus 25 gives 100.
 */
using UnityEngine;

public class ItemNitro : ItemPickup
{
	public float fuel = 25;
	
	protected override void OnPickedUp(Avatar avatar)
	{
		if(avatar.IsPlayer)
		{
			avatar.flags.nitroFuel += fuel;
			avatar.flags.nitroFuel = Mathf.Clamp(avatar.flags.nitroFuel, 0, 100);
		}
	}
}
