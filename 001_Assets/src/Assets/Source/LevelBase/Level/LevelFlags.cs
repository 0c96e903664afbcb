using UnityEngine;

/// <summary>
/// 本局关卡状态: LevelMgr.StartGame 时新建, LevelGameLogic 累计时间和星星, 界面通过 PortGame.GetLevelFlags 读取
/// </summary>
public class LevelFlags {
	
	// 每关最多的星星数
	public const int STAR_MAX = 3;
	
	// 本局已用时间 (秒), 技能可以让它暂停
	public float gameTimeCurr = 0;
	public bool gameTimeStop = false;
	
	// 角色到达了赛道终点 (对决结束)
	public bool isLevelRoadEnd = false;
	
	// 每颗星星是否已经完成, 索引为星星序号
	public bool[] starComplete = new bool[STAR_MAX];
	
	// 已完成的星星数
	public int starCount = 0;
}
