/*
 * Pickup that adds one to the collected shield count of whichever avatar takes it, player or not.
 */
using UnityEngine;

public class ItemShield : ItemPickup
{

	// ----------------------------------------------
	// Callbacks
	// ----------------------------------------------

	protected override void OnPickedUp(Avatar avatar)
	{
		avatar.flags.collectedShields++;
	}
}
