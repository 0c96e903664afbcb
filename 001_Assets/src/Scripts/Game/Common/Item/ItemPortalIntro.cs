/*
 * An entry portal that deactivates itself on a player hit before telling the avatar's flags.
 */
using UnityEngine;

public class ItemPortalIntro : BaseItem {
	protected override void OnHitByAvatar(Avatar avatar, Collider collider) {
		if(avatar is PlayerAvatar) {
			gameObject.SetActive( false );
			avatar.flags.PortalEnterHit();
		}
	}
}
