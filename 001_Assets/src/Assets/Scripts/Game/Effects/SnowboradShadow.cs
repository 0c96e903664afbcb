/*
 * Shows the board shadow renderer only while the owning avatar is on the floor and the versus
 * manager exists and reports the versus state. Initialize must run first to cache the avatar.
 */
using UnityEngine;

public class SnowboradShadow : MonoBehaviour 
{
	[HideInInspector]
	public Avatar avatar;
	public MeshRenderer shadowObj;
	private bool isTrailEffect = true;
	
	public void Initialize()
	{
		if (QualityManager.GetQuality() == Quality.LOW)
		{
			Destroy(gameObject);
		}
		SetTrailParticles(true);
		avatar = GetRootAvatar();		
	}
	
	private Avatar GetRootAvatar()
	{
		if(avatar) return avatar;
		
		Transform t = transform;
		do
		{
			avatar = t.GetComponent<Avatar>();
			if (avatar) return avatar;
			t = t.parent;
		} while (t != null);
		
		return null;
	}
	
	private void LateUpdate () 
	{
		if(!GetRootAvatar()) return;
		
		SetTrailParticles(avatar.physics.IsOnFloor() && VersusMgr.instance && VersusMgr.instance.GetState() == VersusState.versus);
	}
	
	private void SetTrailParticles(bool val)
	{
		// Only a change touches the renderer.
		if(val == isTrailEffect) return;
		
		isTrailEffect = val;
		shadowObj.enabled = val;
	}
}
