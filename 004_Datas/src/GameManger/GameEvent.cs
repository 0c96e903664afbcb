/// <summary>
/// 游戏事件 (GameEventDispatcher 按名字分发)
/// </summary>
public class GameEvent
{
	/// <summary>
	/// The dispatcher looks up listeners by this name; each subclass passes a fixed name to base.
	/// </summary>
	public string name;

	public GameEvent(string nameVal)
	{
		name = nameVal;
	}
}

public delegate void OnGameEvent(object sender, GameEvent evt);

/// <summary>
/// 物品数量变化 (isConsume: 消耗)
/// </summary>
public class ItemCountChangeEvent : GameEvent
{
	public bool isConsume;
	public ItemID itemId;
	public int nums;

	public ItemCountChangeEvent(int itemIdVal, int numsVal) : base("ItemCountChangeEvent")
	{
		// Plain enum cast; an int with no matching ItemID member is kept as a number.
		itemId = (ItemID)itemIdVal;
		nums = numsVal;
		// A negative count marks consumption: AddItem(id, -2) raises this with nums -2 and
		// isConsume true.
		isConsume = numsVal < 0;
	}
}

/// <summary>
/// 开始一局游戏
/// </summary>
public class G_StartGameEvent : GameEvent
{
	public int curLevelId;

	public G_StartGameEvent(int levelId) : base("G_StartGameEvent")
	{
		curLevelId = levelId;
	}
}

/// <summary>
/// 未读邮件数量变化
/// </summary>
public class OnMailCountChangeEvent : GameEvent
{
	public int curCount;

	public OnMailCountChangeEvent(int count) : base("OnMailCountChangeEvent")
	{
		curCount = count;
	}
}
