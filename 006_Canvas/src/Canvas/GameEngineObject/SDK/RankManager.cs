/// <summary>
/// 排行: 最远距离
/// </summary>
public class RankManager : DortanorInstanceEasy<RankManager>
{
	public float highestDistance
	{
		get { return GameDataManager.getValf(G_DataType.HISTORY_SCORE); }
	}
}
