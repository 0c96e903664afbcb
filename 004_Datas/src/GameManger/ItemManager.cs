/*
 * The constructor loads item definitions from the item XML asset, overlays each item's saved count
 * and level from PlayerPrefs, and indexes them by id. AddItem, UseItem and the upgrade methods
 * change an item and write it straight back to PlayerPrefs. AddItem also dispatches
 * ItemCountChangeEvent, which GameDataManager uses to tally consumption.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// 背包: 物品定义读 Resources 的 item 表, 数量与等级存 PlayerPrefs
/// </summary>
public class ItemManager : DortanorInstanceEasy<ItemManager>
{
	private Dictionary<int, Item> itemDict = new Dictionary<int, Item>();
	private List<Item> itemList;

	public ItemManager()
	{
		TextAsset textAsset = Resources.Load<TextAsset>("item");
		// If the item asset is missing, textAsset is null and the constructor throws here.
		using (StringReader reader = new StringReader(textAsset.text)) {
			itemList = (List<Item>)new XmlSerializer(typeof(List<Item>)).Deserialize(reader);
		}
		foreach (Item item in itemList) {
			// Unsaved items default to count 0 and level 1; keys look like ItemCount_5 and
			// ItemLevel_5.
			item.Count = PlayerPrefs.GetInt(CountKey(item.itemId), 0);
			item.Level = PlayerPrefs.GetInt(LevelKey(item.itemId), 1);
			// A duplicate id overwrites the earlier dictionary entry, while both copies stay in
			// itemList.
			itemDict[item.itemId] = item;
		}
	}

	static string CountKey(int itemId) { return "ItemCount_" + itemId; }
	static string LevelKey(int itemId) { return "ItemLevel_" + itemId; }

	public Item GetItem(int itemId)
	{
		Item item;
		itemDict.TryGetValue(itemId, out item);
		return item;
	}

	public Item GetItem(ItemID itemId)
	{
		return GetItem((int)itemId);
	}

	public void AddItem(int itemId, int count)
	{
		Item item = GetItem(itemId);
		// GetItem returns null for an unknown id, so AddItem and the upgrade methods need an id
		// from the table.
		item.Count += count;
		PlayerPrefs.SetInt(CountKey(itemId), item.Count);
		GameEventDispatcher.dispatchEvent(this, new ItemCountChangeEvent(itemId, count));
	}

	/// <summary>
	/// 使用物品, 数量不够时返回 false 不扣除
	/// </summary>
	public bool UseItem(int itemId, int count)
	{
		Item item = GetItem(itemId);
		// For example, with count 5, using 6 returns false and changes nothing, while using 5
		// leaves 0 and dispatches an event with -5.
		if (item == null || item.Count < count) {
			return false;
		}
		AddItem(itemId, -count);
		return true;
	}

	public bool UseItem(ItemID itemId, int count)
	{
		return UseItem((int)itemId, count);
	}

	public void UpgradeItem(int itemId, int addLevel)
	{
		UpgradeItemTo(itemId, GetItem(itemId).Level + addLevel);
	}

	public void UpgradeItemTo(int itemId, int level)
	{
		GetItem(itemId).Level = level;
		PlayerPrefs.SetInt(LevelKey(itemId), level);
	}

	/// <summary>
	/// 复制一个物品 (不放进背包), 比如奖励展示
	/// </summary>
	public Item CloneItem(int itemId, int count)
	{
		Item item = GetItem(itemId);
		return item.Clone(item.Level, count);
	}

	public Item CloneItem(int itemId, int level, int count)
	{
		return GetItem(itemId).Clone(level, count);
	}

	/// <summary>
	/// 背包中拥有的物品 id_数量_等级;...
	/// </summary>
	public string GetItemDataString()
	{
		StringBuilder str = new StringBuilder();
		foreach (Item item in itemList) {
			if (item.Count != 0) {
				// An item with id 3, 10 units and level 2 writes 3_10_2; and items with count 0
				// are left out.
				str.Append(item.itemId).Append('_').Append(item.Count).Append('_').Append(item.Level).Append(';');
			}
		}
		return str.ToString();
	}
}
