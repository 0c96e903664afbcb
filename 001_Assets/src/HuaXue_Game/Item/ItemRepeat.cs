/*
 * Runs a collectible that can be taken again and again. While it is active it spins its model.
 * When touched, it turns off its colliders and the hideTrList objects, then turns them back on
 * after showTimeGap seconds. Touches are found each frame in UpdateCollider, only during versus.
 * OnHitByAvatar runs the player path through hooks that subclasses override.
 */
using UnityEngine;

public class ItemRepeat : BaseItem
{

	//旋转速度
	[DortanorInspector(label = "旋转速度")]
	public	float				rotationSpeed = 360;
	//节点
	public	Transform			model;
	//类型
	[DortanorInspector(label = "类型")]
	public	ItemRepeatType			repeatType = ItemRepeatType.normal;
	//显示间隔
	[DortanorInspector(label = "显示间隔")]
	public float showTimeGap = 1f;
	private  float showTimeCurr = 0f;

	//有图标动画（默认有）
	[DortanorInspector(label = "是否显示图标动画")]
	public bool hasUIMove = true;
	//图标偏移（&人物）
	[DortanorInspector(label = "图标与人物偏移")]
	public float UIMoveAvatarGap = 1.6f;
	//是否允许NPC收集
	[DortanorInspector(label = "是否允许NPC碰撞")]
	public bool allowGhostHit = true;
	//收集距离
	[DortanorInspector(label = "收集碰撞距离")]
	public float colliderDistance = 4f;
	//是否隐藏隐藏
	public Transform[] hideTrList;
	private bool colliderEnable = true;
	/// <summary>
	/// A ghost hit skips the player effects but still turns the item off; when PlayerReturnHit
	/// gives true, the player hit is ignored and the item stays on.
	/// </summary>
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		//NPC
		if (avatar.IsGhost && !allowGhostHit) return;
		//角色
		if(avatar.IsPlayer)
		{
			//返回碰撞结果
			if(PlayerReturnHit()) return;
			//播放图标动态
			SetViewMovie();
			//音效
			PlaySound();
			//对角色的影响
			OnHitPlayer(avatar);
		}
		SetColliderEnable(false);
	}
	protected virtual bool PlayerReturnHit()
	{
		return false;
	}
	protected virtual void OnHitPlayer(Avatar avatar) { }
	protected virtual void PlaySound() { }
	protected virtual void SetViewMovie() { }
	protected void SetViewMovie(int count)
	{
		if (hasUIMove)
		{
			Vector3 UIPos = CameraFollowPlayer.Instance.GetUIPoint(CharHelper.GetAvatar().trans, UIMoveAvatarGap);
			PortMgr.portUI.GameViewRepeatTip(repeatType, count, UIPos);
		}
	}
	private void SetHideTr(bool activeBal)
	{
		for (int i = 0; i < hideTrList.Length; i++)
		{
			hideTrList[i].gameObject.SetActive(activeBal);
		}
	}
	/// <summary>
	/// A zero delta, as when paused, skips both spinning and the countdown; at 360 degrees per
	/// second and 1/60 s frames, the model turns 6 degrees a frame.
	/// </summary>
	private void Update()
	{
		float passedTime = Time.deltaTime;
		if (passedTime == 0) return;
		if(colliderEnable)
		{
			if(rotationSpeed != 0)
				model.localRotation = Quaternion.AngleAxis(rotationSpeed * passedTime, Vector3.up) * model.localRotation;
		}
		else
		{
			showTimeCurr += passedTime;
			if (showTimeCurr >= showTimeGap)
			{
				SetColliderEnable(true);
			}
		}
		UpdateCollider();
	}
	private void SetColliderEnable(bool bln)
	{
		showTimeCurr = 0;
		colliderEnable = bln;
		SetHideTr(bln);
		if(bln) EnableColliders();
		else DisableColliders();
	}
	private void UpdateCollider()
	{
		if (VersusMgr.instance == null || VersusMgr.instance.GetState() != VersusState.versus) return;
		if (!colliderEnable) return;
		// The player is tested first, so on a player hit the ghosts are not tested that frame.
		if (CheckHitAvatar(CharHelper.GetAvatar())) return;
		if (!allowGhostHit) return;

		GhostAvatar[] list = GhostManager.Instance.GetAvatarList();
		for (int i = 0; i < list.Length; i++)
		{
			if (CheckHitAvatar(list[i])) return;
		}
	}
	private bool CheckHitAvatar(Avatar avatar)
	{
		// A hit needs the avatar's last chunk count within one of trackCount and a distance within
		// both radii summed, e.g. 1 + 4 = 5 units.
		if (avatar.flags.lastChunkCount - 1 <= trackCount &&
			avatar.flags.lastChunkCount + 1 >= trackCount &&
			Vector3.Distance(avatar.trans.position, trans.position) <= avatar.attributes.colliderDistance + colliderDistance)
		{
			HitByAvatar(avatar, null);
			return true;
		}
		return false;
	}
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, colliderDistance);
	}
}
