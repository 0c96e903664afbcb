/// <summary>
/// 购买表 (DataPropBuyVO) 里按 itemId 分组的购买项: DataCenter.GetPropBuyLevelList(id) 取一组价格, SDKBuy.ItemBuy(id, …) 买到的物品
/// </summary>
public class PropBuyCellId
{
	/// <summary>
	/// 幸运转盘 (夺宝) 抽奖: 买到的是抽奖次数 (物品 1160)
	/// </summary>
	public const int 幸运转盘普通 = DataItemID.lucky_Draw;
}
