/*
 * Stores game values keyed by G_DataType as invariant-culture strings in PlayerPrefs and reads
 * them back as int, float or string. ResetInGame clears the per-run keys and the per-run record of
 * consumed items. That record is filled from ItemCountChangeEvent, and only after Initialize has
 * registered the listener.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏数据: 以 G_DataType 为键, 保存在 PlayerPrefs
/// </summary>
public static class GameDataManager
{
	const string keyHead = "G_DataType_";

	/// <summary>
	/// 本局数据, 每局开始时清零
	/// </summary>
	static readonly G_DataType[] inGameTypes = {
		G_DataType.RUNSCORE, G_DataType.ADD_STAR_COUNT, G_DataType.COLLECT_COUNT_SUM,
		G_DataType.REVIEVE_INFO_2, G_DataType.DEADROADNAME, G_DataType.INTELLIGENT_TEXT_INDEX,
	};

	/// <summary>
	/// 本局消耗的物品, 每局开始时清空
	/// </summary>
	static Dictionary<int, Item> costItems = new Dictionary<int, Item>();

	static string GetKey(G_DataType type)
	{
		// The key uses the enum's number, for example value 7 gives G_DataType_7. Renumbering
		// G_DataType therefore moves saved values to other keys.
		return keyHead + (int)type;
	}

	public static void Initialize()
	{
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
		Debug.Log("GameDataManager Initialize role:" + getVali(G_DataType.SELECT_PLAYER)
			+ " snowboard:" + getVali(G_DataType.SELECT_SNOWBOARD) + " weapon:" + getVali(G_DataType.SELECT_WEAPON));
	}

	/// <summary>
	/// isSave: 调用方的写法 (保存的数据与内存一致, 两种取法得到同一个值)
	/// </summary>
	public static int getVali(G_DataType type, bool isSave = true)
	{
		// Mathf.RoundToInt rounds halves to even, so a stored 2.5 reads as 2 and 3.5 as 4.
		return Mathf.RoundToInt(getValf(type, isSave));
	}

	public static float getValf(G_DataType type, bool isSave = true)
	{
		float val;
		// Text that does not parse as a float leaves val at 0, so such entries read as 0.
		float.TryParse(getValstr(type, isSave), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val);
		return val;
	}

	public static string getValstr(G_DataType type, bool isSave = true)
	{
		return PlayerPrefs.GetString(GetKey(type), "");
	}

	public static void setVal(G_DataType type, float val)
	{
		setVal(type, val.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	static void setVal(G_DataType type, string val)
	{
		PlayerPrefs.SetString(GetKey(type), val);
	}

	public static void addVal(G_DataType type, float val)
	{
		// Read-modify-write: a stored 10 plus 2.5 saves "12.5".
		setVal(type, getValf(type) + val);
	}

	/// <summary>
	/// 每局开始时清零本局数据
	/// </summary>
	public static void ResetInGame()
	{
		for (int i = 0; i < inGameTypes.Length; i++) {
			// Deleting the keys makes later reads behave as for values never set.
			PlayerPrefs.DeleteKey(GetKey(inGameTypes[i]));
		}
		costItems.Clear();
	}

	static void OnItemCountChange(object sender, GameEvent evt)
	{
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		// Only decreases are tallied; additions are ignored.
		if (!e.isConsume) {
			return;
		}
		Item item;
		if (!costItems.TryGetValue((int)e.itemId, out item)) {
			item = ItemManager.instance.CloneItem((int)e.itemId, 0);
			costItems.Add(item.itemId, item);
		}
		// nums is negative for consumption, so subtracting adds: consuming 3 turns a fresh clone's
		// Count from 0 into 3. The clones are kept apart from the bag's items.
		item.Count -= e.nums;
	}

	public static int getCurrentRoleId()
	{
		return getVali(G_DataType.SELECT_PLAYER);
	}

	public static int getCurrentSnowboardId()
	{
		return getVali(G_DataType.SELECT_SNOWBOARD);
	}

	/// <summary>
	/// 宠物: 这个游戏没有宠物 (-1)
	/// </summary>
	public static int getCurrentPetId()
	{
		return -1;
	}

	/// <summary>
	/// 坐骑: 这个游戏没有坐骑 (-1)
	/// </summary>
	public static int getCurrentRiderId()
	{
		return -1;
	}

	/// <summary>
	/// 当前发行渠道: G_DataType.PayChannel 存的渠道号
	/// </summary>
	public static GameChannel getCurrentChannel()
	{
		// The stored number is cast directly: 0 maps to NONE and 1 to TENCENT.
		return (GameChannel)getVali(G_DataType.PayChannel, false);
	}

	/// <summary>
	/// 本局消耗的物品
	/// </summary>
	public static Dictionary<int, Item> getCostItems()
	{
		// Returns the live dictionary, so callers see later changes and can alter it.
		return costItems;
	}
}
