using UnityEngine;

/// <summary>
/// 一种收集目标 (星星条件) 的进度: 界面的收集栏和结算界面显示
/// </summary>
public class LevelCollectVO {
	
	// 星星条件
	public LevelStarType type;
	
	// 当前值
	public int curr;
	
	// 目标值
	public int total;
}
