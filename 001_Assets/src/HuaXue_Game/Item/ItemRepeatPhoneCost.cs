/*
 * Repeatable pickup that adds cost to the player's phoneCost, capped at phoneCostMax, and shows
 * cost as the tip count.
 */
using UnityEngine;

public class ItemPhoneCost : ItemRepeat
{
	//话费面额
	[DortanorInspector(label = "话费面额")]
	public int cost = 4;
	protected override void OnHitPlayer(Avatar avatar)
	{
		avatar.flags.phoneCost = Mathf.Min(avatar.flags.phoneCost + cost, avatar.attributes.phoneCostMax);
	}
	protected override void PlaySound()
	{
		SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.INGAME_Pickup);
	}
	protected override void SetViewMovie()
	{
		SetViewMovie(cost);
	}
}
