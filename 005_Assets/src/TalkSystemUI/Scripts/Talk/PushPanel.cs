/*
 * Push purchase view for a single item. Refresh sets the item shown, and OnClickBuyItem pays for
 * one unit at that item's first-level price through SDKBuy. BuyResult or OnClickReturn then closes
 * the view and reports success or refusal to PushSystem.
 */
using UnityEngine;

/// <summary>
/// 推送购买界面: 显示推送推荐的一件物品 (角色/滑板/武器);
/// 对话框上的按钮 (TalkPanel.PushItemBuySure / PushItemBuyCancel) 买下它或者关闭, 结果交给 PushSystem
/// </summary>
public class PushPanel : BaseTweenView
{
    public const string Name = "PushPanel";

    public static PushPanel instance; //实例

    [HideInInspector]
    public int itemId; //推荐的物品

    public UISprite itemSprite; //物品图标
    public UILabel nameLable; //物品名字

    private bool isClick = false; //购买中

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        ShowTweenInvoke();
    }

    //显示推荐的物品
    public void Refresh(int _itemId)
    {
        itemId = _itemId;
        Item item = DataItemCenter.GetItem(itemId);
        itemSprite.spriteName = item.spriteName;
        nameLable.text = item.name;
    }

    //买下推荐的物品
    public void OnClickBuyItem()
    {
        if (isClick) return;
        // The flag stays set until BuyResult arrives, so repeated taps cannot start a second
        // payment and the return button is ignored meanwhile.
        isClick = true;
        SDKBuy.instance.ItemBuy(itemId, 1, GetPriceId(itemId), BuyResult, PayPos.关前推送界面);
    }

    //购买结果
    private void BuyResult(bool isSucceed)
    {
        isClick = false;
        // On failure the view stays open, and because the flag is cleared the player can try
        // again.
        if (!isSucceed) return;
        UIManager.CloseView(Name);
        TalkSystem.instance.EndTalkWithOutPush();
        PushSystem.instance.SucceedToBuy();
    }

    //不买, 关闭
    public void OnClickReturn()
    {
        if (isClick) return;
        UIManager.CloseView(Name);
        PushSystem.instance.FailToBuy();
    }

    protected override void OnBack()
    {
        // The back key takes the same path as the return button, so it also reports a refusal.
        OnClickReturn();
    }

    //物品一级的价格配置
    private int GetPriceId(int _itemId)
    {
        // Items tagged avatar use the role tables, items tagged snowboard use the snowboard
        // tables, and every other item is priced as a weapon.
        if (DataItemCenter.CheckItemTag(_itemId, "avatar"))
        {
            return DataCenter.GetDataRoleLevel(DataCenter.GetDataRole(_itemId).level1Id).price;
        }
        else if (DataItemCenter.CheckItemTag(_itemId, "snowboard"))
        {
            return DataCenter.GetDataSnowboardLevel(DataCenter.GetDataSnowboard(_itemId).level1Id).price;
        }
        return DataCenter.GetDataWeaponLevel(DataCenter.GetDataWeapon(_itemId).level1Id).price;
    }
}
