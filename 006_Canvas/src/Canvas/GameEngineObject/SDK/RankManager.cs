/// <summary>
/// 排行: 最远距离
/// </summary>
public class RankManager
{
	private static RankManager _instance;
	public static RankManager instance
	{
		get
		{
			if (_instance == null) _instance = new RankManager();
			return _instance;
		}
	}

	public float highestDistance
	{
		get { return GameDataManager.getValf(G_DataType.HISTORY_SCORE); }
	}
}
