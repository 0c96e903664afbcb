/*
 * Counts a lap for any avatar that crosses it and ends that avatar's race once its count reaches
 * the level's round total.
 */
using HuaXue_Common;
using HuaXue_Data;
using UnityEngine;

public class ItemRoadEnd : BaseItem
{
	protected override void OnHitByAvatar( Avatar avatar, Collider collider )
	{
		avatar.flags.levelRoundCount++;
		int levelRoundTotal = LevelMgr.instance.currLevelVO.levelRoundTotal;
		if ( avatar.flags.levelRoundCount >= levelRoundTotal )
		{
			avatar.SetVersusEnd();
		}

		if ( avatar.IsPlayer )
		{
			if ( levelRoundTotal > 1 )
			{
				// With 3 rounds, the player's second crossing shows the last-round notice.
				if ( avatar.flags.levelRoundCount == ( levelRoundTotal - 1 ) )
				{
					PortMgr.portUI.GameViewShowLastRound();
				}
			}
		}
	}
}
