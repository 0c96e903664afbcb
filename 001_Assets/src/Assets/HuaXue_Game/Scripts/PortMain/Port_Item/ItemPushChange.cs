/*
 * Starts a teaching push in the port UI when the player touches it while in teaching mode with a
 * positive push id.
 */
using HuaXue_Common;
using HuaXue_Data;
using UnityEngine;

public class ItemPushChange : BaseItem
{
	private bool allowHit = true;

	protected override void OnHitByAvatar( Avatar avatar, Collider collider )
	{
		if ( avatar.IsPlayer && this.allowHit && avatar.flags.isTeach && avatar.flags.teachChangePushId > 0 )
		{
			this.allowHit = true;
			PortMgr.portUI.StartPush( avatar.flags.teachChangePushId );
		}
	}
}
