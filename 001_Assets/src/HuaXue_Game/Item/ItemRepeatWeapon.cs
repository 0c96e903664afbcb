/*
 * Repeatable pickup that hands the player weaponId only when the stored bullet value is zero, then
 * re-inits the equipment and the UI icon.
 */
using UnityEngine;

public class ItemRepeatWeapon : ItemRepeat
{
	public int weaponId = 1100;
	protected override void OnHitPlayer(Avatar avatar)
	{
		if (avatar.IsPlayer)
		{
			int hasBullet = GameDataManager.getVali(G_DataType.CHAR_BULLET, false);
			if(hasBullet == 0)
			{
				GameDataManager.setVal(G_DataType.CHAR_BULLET, weaponId);
				((PlayerAvatar)avatar).InitWeaponEquip();
				PortMgr.portUI.GameViewUpdateWeaponIcon();
			}
		}
	}
	protected override bool PlayerReturnHit()
	{
		//已有道具
		if (GameDataManager.getVali(G_DataType.CHAR_BULLET, false) != 0)
		{
			return true;
		}
		return base.PlayerReturnHit();
	}
	protected override void PlaySound()
	{
        SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.INGAME_PickupItem);
	}
	protected override void SetViewMovie()
	{
		SetViewMovie(1);
	}
}
