/*
 * Emits the avatar's snow trail particles only while its state machine reports the ski action.
 * Initialize switches emission off and caches the owning avatar, found by walking up from this
 * object through its parents. LateUpdate then rechecks the state every frame.
 */
using UnityEngine;

public class AvatarSnowParticles : MonoBehaviour 		//雪粒子效果
{
	[HideInInspector]
	public Avatar avatar;
	public GameObject[] trailParticlesList;
	private bool isTrailEffect = true;
	private static Quaternion slalomLeft = Quaternion.Euler(0f, 270f, -90f);
	private static Quaternion slalomRight = Quaternion.Euler(180f, 270f, -90f);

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
		
		ActionCode action = avatar.avatarStateMachine.GetCurrentState();
		//满足粒子运动的条件 滑雪滑行时
		SetTrailParticles(action == ActionCode.ski);

	}
	
	private void SetTrailParticles(bool val)
	{
		// Acts only on a change, so Play is not restarted every frame while skiing continues.
		if(val == isTrailEffect) return;
		
		isTrailEffect = val;
		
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
