using UnityEngine;

/// <summary>
/// 赛道图上一个角色的图标数据 (玩家在前, 幽灵在后)
/// </summary>
public class AvatarLevelViewVO {
	
	// 角色编号 (图标 hero + (id - 100))
	public int id;
	
	// 在赛道上跑过的比例 [0,1]
	public float roadScale = 0;
	
	// 当前名次
	public int rank = 0;
	
	public AvatarLevelViewVO(int idVal)
	{
		id = idVal;
	}
}
