/*
 * An exit portal whose child renderers are hidden in builds and in play mode but stay visible
 * while editing. A player avatar's hit is reported through its flags.
 */
using UnityEngine;

public class ItemPortalExit : BaseItem {
	public bool hideRenderersWhilePlaying = true;

	public override void Awake() {
		base.Awake();
		if( hideRenderersWhilePlaying && ( !Application.isEditor || Application.isPlaying ) )
			foreach(Renderer renderer in GetComponentsInChildren <Renderer>())
				renderer.enabled = false;
	}

	protected override void OnHitByAvatar(Avatar avatar, Collider collider) {
		if(avatar is PlayerAvatar) {
			avatar.flags.PortalExitHit();
		}
	}
}
