/// <summary>
/// 得分提示的种类 (LevelScoreFlags); 界面用 (int)类型 取 scoreStartInd 的下标.
/// </summary>
public enum ScoreTipType
{
	// 金币连击
	CollectGold,
	// 水果连击
	CollectFruit,
	// 滑翔 (跳跃)
	Glide,
	// 打倒NPC
	KillNPC,
	// 撞企鹅
	TouchPenguin,
	// 撞车
	MissSnowMan,
}
