/// <summary>
/// 界面里按物品 id 取数量的商品 (DataItemID 的 id)
/// </summary>
public class Commodity
{
	/// <summary>
	/// VIP 等级 (物品数量 0~3)
	/// </summary>
	public const int VIP = DataItemID.vip;
	/// <summary>
	/// 话费赛里得到的话费 (物品 815, DataItemID 里叫 freeCard)
	/// </summary>
	public const int GET_PHONE_MONEY = DataItemID.freeCard;
}
