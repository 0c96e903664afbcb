/*
 * Switches an avatar's trail particles and trail effects on while its shift angle is large, and
 * keeps the snow transform aligned with the avatar while they show. Initialize must run first. It
 * switches everything off and caches the owning avatar, found by walking up the parents, which
 * LateUpdate then polls every frame.
 */
using UnityEngine;

public class AvatarShiftRotParticles : MonoBehaviour 
{
	[HideInInspector]
	public Avatar avatar;
	public GameObject[]	trailParticlesList;
	public TrailEffect[] trailEffectList;
	public Transform snowTr;
	
	private bool isTrailEffect = true;
	
	
	public void Initialize()
	{
		if (QualityManager.GetQuality() == Quality.LOW)
		{
			Destroy(gameObject);
		}
		SetTrailParticles(false);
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
		
		
		// Trails show only while the shift angle passes 2 in either direction, e.g. -3 shows and
		// 1.5 hides.
		SetTrailParticles(Mathf.Abs(avatar.flags.shiftAngle) > 2f);

		if (isTrailEffect) {
			snowTr.rotation = avatar.trans.rotation;
		}
	}
	
	private void SetTrailParticles(bool val)
	{
		if(val == isTrailEffect) return;
		
		isTrailEffect = val;
		
		for(int i = 0; i < trailEffectList.Length; i++)
		{
			trailEffectList[i].isShow = val;
		}
		
		for(int i = 0; i < trailParticlesList.Length; i++)
		{
			trailParticlesList[i].particleSystem.enableEmission = val;
			//在当前为显示时播放特效
			if(val)
			{
				trailParticlesList[i].particleSystem.Play();
			}
		}
	}
}
