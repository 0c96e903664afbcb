/*
 * The activation hook is empty, so activating this item only sets the base state.
 */
using UnityEngine;

public class ItemShowTreasureCaveCoins : ItemActivable
{
	protected override void OnItemActivated()
	{
		
	}
}
