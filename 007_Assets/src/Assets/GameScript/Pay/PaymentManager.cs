/*
 * Lazily created, scene-persistent owner of the payment SDK. Init loads the price config, makes
 * sure a JavaInterface exists and subscribes to its results before starting the SDK. StartCharge
 * records one pending request code and charge id. OnPayHandleResult turns the returned result into
 * the latest ChargeItemContent and adds successful amounts to a per-day PlayerPrefs total. It then
 * clears the pending pair and raises onPayResult with the saved code. StartBuyItem instead picks a
 * bundle row and pays through the registered SDKBuy.
 */
using System;
using UnityEngine;

/// <summary>
/// 计费管理: 持有 PaymentSDK, 加载价格配置, 接收 JavaInterface 的计费结果并通知 onPayResult
/// </summary>
public class PaymentManager : MonoBehaviour
{
    private static PaymentManager _instance;
    public static PaymentManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("PaymentManager");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<PaymentManager>();
                _instance.Init();
            }
            return _instance;
        }
    }

    public PaymentSDK paymentSdk;
    public IOSInf mIOSCallback;
    private SDKBuy buyCallBack;
    public event OnPayResult onPayResult;

    // 正在进行的计费 (Java 端返回的结果不带计费点)
    private int payingChargeId = -1;
    /// <summary>
    /// Both fields use -1 to mean no charge is pending; only one pending charge is tracked at a
    /// time.
    /// </summary>
    private int payingRequestCode = -1;
    private ChargeItemContent nearChargeItem;

    private void Init()
    {
        PayConfigManager.Initialize();
        if (JavaInterface.self == null)
        {
            new GameObject("JavaInterface").AddComponent<JavaInterface>();
        }
        JavaInterface.self.OnPayResultHandle += OnPayHandleResult;
        paymentSdk = gameObject.AddComponent<PaymentSDK>();
        paymentSdk.initPaymentSDK();
    }

    public void RegisterIOSCallback(IOSInf callback)
    {
        mIOSCallback = callback;
    }

    public void RegisterCallBack(SDKBuy callback)
    {
        buyCallBack = callback;
    }

    /// <summary>
    /// 购买一定数量的物品: 按道具购买表中够数的一档, 经注册的 SDKBuy 付款; 回调(结果, 物品id, 数量)
    /// </summary>
    public void StartBuyItem(int requestCode, int itemId, int amount, Action<bool, int, int> callback)
    {
        DataPropBuyVO row = null;
        foreach (DataPropBuyVO vo in DataCenter.GetPropBuyLevelList(itemId))
        {
            // Picks the smallest row that still covers the amount: rows of 5, 10 and 20 with an
            // amount of 8 choose 10.
            if (vo.count >= amount && (row == null || vo.count < row.count))
            {
                row = vo;
            }
        }
        if (row == null || buyCallBack == null)
        {
            // With no covering row or no registered SDKBuy, the call fails at once with a count of
            // 0.
            callback(false, itemId, 0);
            return;
        }
        // The callback gets the row's count, which can be larger than the amount requested.
        buyCallBack.ItemBuy(itemId, row.count, row.price, delegate(bool isSucceed) { callback(isSucceed, itemId, row.count); });
    }

    /// <summary>
    /// 计费点: 价格配置中的现金价格
    /// </summary>
    public chargeConfig getChargeItem(int chargeId)
    {
        PayConfigItem item = PayConfigManager.getPayConfig(chargeId);
        if (item == null)
        {
            return null;
        }
        chargeConfig config = new chargeConfig();
        config.id = item.id;
        config.money = item.priceInMoney;
        config.desc = item.desc;
        return config;
    }

    public ChargeItemContent getNearChargeItemContent()
    {
        return nearChargeItem;
    }

    /// <summary>
    /// 今天已经计费成功的金额
    /// </summary>
    public float getChargePriceCountForToday()
    {
        return PlayerUtils.GetInt(TodayKey(), 0);
    }

    private static string TodayKey()
    {
        // The key is tied to the local date, so the total starts from 0 on each new day.
        return "chargePrice_" + DateTime.Now.ToString("yyyyMMdd");
    }

    /// <summary>
    /// 开始一次现金计费, 结果经 JavaInterface 回到 OnPayHandleResult
    /// </summary>
    public void StartCharge(int requestCode, int chargeId)
    {
        payingRequestCode = requestCode;
        payingChargeId = chargeId;
        paymentSdk.startPayment(chargeId);
    }

    public void OnPayHandleResult(int result, int chargeId, int check)
    {
        if (chargeId < 0)
        {
            // A negative id falls back to the id stored by StartCharge.
            chargeId = payingChargeId;
        }
        chargeConfig config = getChargeItem(chargeId);
        nearChargeItem = new ChargeItemContent();
        nearChargeItem.chargeId = chargeId;
        nearChargeItem.money = config == null ? 0 : config.money;
        nearChargeItem.success = result == (int)PayResult.SUCCESS;
        if (nearChargeItem.success)
        {
            // The stored total is an int, so the sum is truncated: a total of 6 plus 0.5 is saved
            // as 6.
            PlayerUtils.Save(TodayKey(), (int)(getChargePriceCountForToday() + nearChargeItem.money));
        }
        Debug.Log("PaymentManager OnPayHandleResult " + result + " chargeId:" + chargeId);
        // Saved before the reset so that listeners still receive the code of the request being
        // answered.
        int requestCode = payingRequestCode;
        payingChargeId = -1;
        payingRequestCode = -1;
        if (onPayResult != null)
        {
            onPayResult(requestCode, result, chargeId, false);
        }
    }
}
