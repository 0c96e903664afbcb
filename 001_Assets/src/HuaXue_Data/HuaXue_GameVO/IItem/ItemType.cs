/// <summary>
/// 轨道物品的种类 (BaseItem.itemType, ItemFactory.GetItemType).
/// 界面 (MenuView) 也用这个名字指物品 id, 那几个名字的值就是 DataItemID 的 id;
/// 所以种类从 10 开始, 不与这些 id 重值.
/// </summary>
public enum ItemType
{
	// 未知的物品 (ItemFactory 找不到预制件)
	Undefined = 0,
	// 金币
	Coin = 10,
	// 平台
	Platform,
	// 加速带 (载具撞上也算受损)
	BOOST,
	// 坑 (掉进去按物品的死亡方式死)
	Hole,
	// 生成器 (生成时换成它要出的物品)
	Spawner,
	// 展示用的物品 (保留阴影)
	ShowScore,
	// 起点/终点 (传送门轨道上不生成)
	Start,
	End,

	// 物品 id (界面用)
	DIAMOND = DataItemID.diamond,
	MONEY = DataItemID.coin,
	ROLE = DataItemID.avatar_1_JiChu,
}
