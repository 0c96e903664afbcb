/*
 * Pairs sprint objects with the speed-up types they appear for. In the run action, only objects
 * listing the avatar's current type are shown; any other action hides them all. On low settings
 * Update leaves them unchanged.
 */
using UnityEngine;
using System;
[Serializable]
public class SprintParticlesActiveVO{
	[DortanorInspector(label="加速效果对象")]
	public GameObject obj;
	[DortanorInspector(label="可见的加速类型")]
	public SpeedUpType[] typeList;
	
}
public class SprintParticles : MonoBehaviour
{
	[HideInInspector]
	public Avatar avatar;
	public SprintParticlesActiveVO[] activeList;
	private SpeedUpType oldSpeedupType = SpeedUpType.None;
	
	public void Start()
	{
		avatar = CharHelper.GetAvatar();
		if(avatar == null)
		{
			avatar = GetRootAvatar();
		}
		// Seeded with a different value so the call below is not skipped, and objects not listed
		// for None start hidden.
		oldSpeedupType = SpeedUpType.Value5;
		SetParticle(SpeedUpType.None);
	}
	
	private Avatar GetRootAvatar()
	{
		Transform t = transform;
		do
		{
			Avatar avatar = t.GetComponent<Avatar>();
			if(avatar) return avatar;
			t = t.parent;
			
		} while(t != null);
		
		return null;
	}
	
	public void Update () 																				//内置更新
	{
		if(AppUtil.isLow) return;
		if(avatar && avatar.avatarStateMachine.GetCurrentState() == ActionCode.run)					//只在滑行状态下粒子出现
		{
			SetParticle(avatar.flags.speedUpType);
		}
		else
		{
			SetParticle(SpeedUpType.None);
		}
	}
	
	private void SetParticle(SpeedUpType speedupType)
	{
		if(oldSpeedupType == speedupType) return;
		oldSpeedupType = speedupType;
		for(int i=0;i<activeList.Length;i++){
			// Each object is active exactly when its typeList includes the given type.
			activeList[i].obj.SetActive(Array.IndexOf(activeList[i].typeList,speedupType)==-1?false:true);
		}
	}
}
