/*
 * Repeatable pickup that adds speedupFuelSingleAdd energy to the player, capped at energyMax, e.g.
 * 90 + 20 with a cap of 100 gives 100.
 */
using UnityEngine;

public class ItemRepeatFuel : ItemRepeat
{
	public float speedupFuelSingleAdd = 20;
	protected override void OnHitPlayer(Avatar avatar)
	{
		avatar.flags.energy = Mathf.Min(avatar.flags.energy + speedupFuelSingleAdd, avatar.attributes.energyMax);
	}
	protected override void PlaySound()
	{
		SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.INGAME_PickupItem);
	}
	protected override void SetViewMovie()
	{
		SetViewMovie(Mathf.RoundToInt(speedupFuelSingleAdd));
	}
}
