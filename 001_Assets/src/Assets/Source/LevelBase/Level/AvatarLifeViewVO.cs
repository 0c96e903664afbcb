using UnityEngine;

/// <summary>
/// 一个角色头顶的生命条数据 (索引 0 为玩家, 之后为幽灵)
/// </summary>
public class AvatarLifeViewVO {
	
	// 是否显示生命条 (幽灵在攻击范围内)
	public bool lifeShow = false;
	
	// 是否显示受伤提示
	public bool hurtShow = false;
	
	// 当前生命和生命上限
	public int lifeCurr = 0;
	public int lifeMax = 0;
	
	// 生命条在界面上的位置 (CameraFollowPlayer.GetUIPoint)
	public Vector3 pos = Vector3.zero;
	
	// 与镜头的距离, 越远生命条越小
	public float distance = 0;
}
