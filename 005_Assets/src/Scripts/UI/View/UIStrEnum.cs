/// <summary>
/// 界面读的标记物品 (按 int 当物品 id 用)
/// </summary>
public enum UIStrEnum
{
	/// <summary>
	/// 第一段剧情 (第 1 关) 是否完成: 通过的最大关卡数, 为 0 时主菜单"开始"直接进第 1 关
	/// </summary>
	GamePlot1Flag = DataItemID.level_Max,
}
