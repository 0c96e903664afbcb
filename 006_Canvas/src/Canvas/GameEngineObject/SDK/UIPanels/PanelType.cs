/// <summary>
/// 界面的确唯一的名称
/// 1.code jump 
/// 2.other
/// </summary>
public class PanelType
{
	/// <summary>
	/// 上报log界面To服务器数据排行
	/// </summary>
	public const string Rank_UI = "RankUI";
}
