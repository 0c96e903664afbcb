/// <summary>
/// 物品 id (DataItemID 的 id, 各界面的叫法)
/// </summary>
public enum ItemID
{
	DIAMOND = DataItemID.diamond,
	CashCoupon = DataItemID.diamond,
	COIN = DataItemID.coin,
	Coin = DataItemID.coin,
	gold = DataItemID.coin,
	体力 = DataItemID.physical,
	VIP = DataItemID.vip,
	VIP_LEVEL = DataItemID.vip,
	VIP卡 = DataItemID.vip,
	DOUBLESTAR = DataItemID.level_Star,
}
