/*
 * Purchase entry point for views; each ItemBuy overload logs the intent and calls Pay. Pay tries
 * diamonds, then coins, then the configured fragment item, and settles at once if one of them is
 * spent. Otherwise a positive money price starts a PaymentManager charge under a new request code.
 * That request's handler waits in payingHandles until OnPayResult matches it. Only the item
 * overload grants items itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面的购买入口: 价格配置里的游戏币(钻石/金币/碎片)够就从背包扣, 不够而有现金价格就经 PaymentManager 计费;
/// 成功才发放物品, 结果回调 SDKBuyHandle
/// </summary>
public class SDKBuy : DortanorInstanceEasy<SDKBuy>
{
    // 礼包的计费点
    private static readonly Dictionary<BigGift, int> giftChargeIds = new Dictionary<BigGift, int>
    {
        { BigGift.BIG_GIFT_FIRST_PAY, 12 },
        { BigGift.BIG_GIFT_DUI_ZHANG, 22 },
        { BigGift.BIG_GIFT_XIA_WEI_YI, 23 },
        { BigGift.BIG_GIFT_XIAO_TOU, 24 },
        { BigGift.BIG_GIFT_SI_BA_DA, 25 },
        { BigGift.OIL_GIFT_FREE, 26 },
        { BigGift.SPEED_GIFT_FREE, 26 },
        { BigGift.TIME_GIFT_FREE, 26 },
        { BigGift.LITTLE_GIFT, 26 },
        { BigGift.OIL_GIFT, 29 },
        { BigGift.SPEED_GIFT, 29 },
        { BigGift.TIME_GIFT, 29 },
    };

    /// <summary>
    /// Codes count up from 1000, one for each cash charge, so each pending handler has its own key.
    /// </summary>
    private int nextRequestCode = 1000;
    private Dictionary<int, SDKBuyHandle> payingHandles = new Dictionary<int, SDKBuyHandle>();

    protected override void OnInstance()
    {
        // Reading PaymentManager.instance also creates the manager, and cash results are then
        // routed back here.
        PaymentManager.instance.onPayResult += OnPayResult;
    }

    /// <summary>
    /// 购买物品: id 个数 价格(价格配置id) 结果回调 购买点(统计用)
    /// </summary>
    public void ItemBuy(int itemId, int count, int priceId, SDKBuyHandle handle, PayPos pos = PayPos.None)
    {
        LogSender.SaveIntentPayInfo(PayReason.Buy, itemId, count, priceId, pos);
        Pay(priceId, delegate(bool isSucceed)
        {
            if (isSucceed)
            {
                // Items are added before the handler runs, so the caller sees the updated
                // inventory.
                ItemManager.instance.AddItem(itemId, count);
            }
            handle(isSucceed);
        });
    }

    /// <summary>
    /// 升级: 只付款, 等级由回调方设置
    /// </summary>
    public void ItemBuy(int itemId, int level, int priceId, UpgradeType type, SDKBuyHandle handle, PayPos pos = PayPos.None)
    {
        LogSender.SaveIntentPayInfo(PayReason.Buy, itemId, level, priceId, pos, type.ToString());
        Pay(priceId, handle);
    }

    /// <summary>
    /// 礼包: 按礼包的计费点付款, 内容由回调方发放
    /// </summary>
    public void ItemBuy(BigGift gift, SDKBuyHandle handle, PayPos pos = PayPos.None)
    {
        int chargeId;
        if (!giftChargeIds.TryGetValue(gift, out chargeId))
        {
            // A gift with no mapping fails without logging a purchase intent.
            handle(false);
            return;
        }
        LogSender.SaveIntentPayInfo(PayReason.Buy, (int)gift, 1, chargeId, pos);
        Pay(chargeId, handle);
    }

    private void Pay(int priceId, SDKBuyHandle handle)
    {
        PayConfigItem config = PayConfigManager.getPayConfig(priceId);
        if (config == null)
        {
            Debug.LogError("SDKBuy no pay config " + priceId);
            handle(false);
            return;
        }
        // Because of short-circuiting only the first currency that pays is spent; a config priced
        // in both diamonds and coins uses diamonds when UseItem accepts them.
        if (PayInItem(ItemID.DIAMOND, config.priceInDiamond) || PayInItem(ItemID.COIN, config.priceInCoin)
            || PayInItem((ItemID)config.buyInFragmentId, config.priceInFragment))
        {
            handle(true);
        }
        else if (config.priceInMoney > 0)
        {
            int requestCode = nextRequestCode++;
            payingHandles[requestCode] = handle;
            PaymentManager.instance.StartCharge(requestCode, priceId);
        }
        else
        {
            // Reached when no currency was spent and there is no money price: the purchase
            // succeeds only if every price is zero or less, otherwise a currency price was set but
            // not paid.
            bool free = config.priceInDiamond <= 0 && config.priceInCoin <= 0 && config.priceInFragment <= 0;
            handle(free);
        }
    }

    private bool PayInItem(ItemID itemId, int price)
    {
        // A price of zero or less skips that currency without calling UseItem.
        return price > 0 && ItemManager.instance.UseItem(itemId, price);
    }

    private void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        SDKBuyHandle handle;
        if (payingHandles.TryGetValue(requestCode, out handle))
        {
            // Removed before the call so the handler runs once; request codes this class did not
            // issue are ignored.
            payingHandles.Remove(requestCode);
            handle(resultCode == (int)PayResult.SUCCESS);
        }
    }
}
