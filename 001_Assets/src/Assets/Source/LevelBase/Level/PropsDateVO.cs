using UnityEngine;

/// <summary>
/// 关卡掉落的一种道具奖励 (LevelPropsDate 生成, 关卡信息界面和胜利界面显示)
/// </summary>
public class PropsDateVO {
	
	// 物品编号
	public int id;
	
	// 数量
	public int curCount;
	
	// 图标
	public string spriteName;
	public string atlasName;
	
	// 是否是 VIP 奖励
	public bool vip = false;
}
