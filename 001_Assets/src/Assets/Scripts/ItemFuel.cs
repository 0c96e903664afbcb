/*
 * A pickup that adds energy to any avatar touching it, capped at its maximum, then hides its model
 * and colliders for showTimeGap seconds before reappearing, spinning while visible.
 */
using UnityEngine;
public class ItemFuel : BaseItem {
	public Transform	model;
	
	public float speedupFuelSingleAdd = 20;
	public float showTimeGap = 1;
	/// <summary>
	/// -1 means visible; zero or more counts seconds spent hidden.
	/// </summary>
	private float showTimeCurr = -1;
	public float rotateSpeed = 40;
	
	
	protected override void OnHitByAvatar (Avatar avatar, Collider collider)
	{
		if(avatar.IsPlayer)
		{
			PlayerAvatarEffects avatarfx = CharHelper.GetAvatar().fxContainer;
			if(avatarfx)
			{
				CoinPickupEffect coinFx = avatarfx.coinFX;
				if(coinFx)
				{
					coinFx.OnItemPickUp();
				}
			}
			SoundManager.Instance.PlayFx(SndIdInGame.gold_pickup);
		}
		else
		{
			ParticleSystemManager.Instance.PlayCoinEffect(trans.position);
		}
		// For example, energy 90 plus 20 with a maximum of 100 gives 100.
		avatar.flags.energy = Mathf.Min(avatar.flags.energy + speedupFuelSingleAdd, avatar.attributes.energyMax);
		
		model.gameObject.SetActive(false);
		showTimeCurr = 0;
		DisableColliders();
	}
	void Update()
	{
		if (showTimeCurr >= 0)
		{
			showTimeCurr += Time.deltaTime;
			if (showTimeCurr >= showTimeGap)
			{
				model.gameObject.SetActive(true);
				showTimeCurr = -1;
				EnableColliders();
			}
		}
		else
		{
			model.localRotation = Quaternion.AngleAxis(rotateSpeed * Time.deltaTime, Vector3.up) * model.localRotation;
		}
		
	}
}
