/*
 * Acts as a shared helper that other code reaches through the static instance. On Start it loads
 * the "LotteryConfig" list into the lotterySuperConfig array. It also maps LevelStarType values to
 * sprite names and opens a view that depends on the LevelType. It forwards suggestion data to
 * LevelInfoView when that view exists. ClickCount and LevelId wrap plain fields and log every read
 * and write.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackBomUIInterface : MonoBehaviour
{
    public static BackBomUIInterface instance;
    /// <summary>
    /// Filled by InitLotteryConfig with one entry per loaded config, in list order. An empty list
    /// gives a zero-length array.
    /// </summary>
    public SuperLotteryConfig[] lotterySuperConfig;
    private int clickCount = 0;
    private int levelId;
    private CallBack_Void_S callback;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        InitLotteryConfig();
    }

    private void CallBackHandler(string str) 
    {
    }

    private void InitLotteryConfig()
    {
        // The load callback is CallBackHandler, which has an empty body, so only the list filled
        // through ref is used.
        callback = new CallBack_Void_S(this.CallBackHandler);
        List<SuperLotteryConfig> lotteryConfigList = new List<SuperLotteryConfig>();
        FileUtil.loadConfig<List<SuperLotteryConfig>>("LotteryConfig", ref lotteryConfigList, callback, false);
        int lotterySuperConfigCount = lotteryConfigList.Count;
        lotterySuperConfig = new SuperLotteryConfig[lotterySuperConfigCount];
        for (int i = 0; i < lotterySuperConfigCount; i++)
        {
            lotterySuperConfig[i] = lotteryConfigList[i];

        }
    }

    /// <summary>
    /// Several types share one sprite name. A type not listed logs an error and returns null, so
    /// callers must handle null.
    /// </summary>
    public string GetUtilSpriteName(LevelStarType type)
    {
        switch (type)
        {
            case LevelStarType.千万:
                return "levelInfo_ming";
            case LevelStarType.亿:
                return "levelInfo_mi";
            case LevelStarType.个:
            case LevelStarType.千:
            case LevelStarType.万:
            case LevelStarType.十万:
            case LevelStarType.百万:
                return "levelInfo_ge";
            case LevelStarType.十:
            case LevelStarType.百:
                return "levelInfo_miao";
            default:
                Debug.LogError("tyoe is out of range  "+type);
                break;
        }
        return null;
    }

    public int ClickCount {
        get
        {
            Debug.Log("get clickCount is  " + clickCount);
            return clickCount;
        }
        set
        {
            clickCount = value;
            Debug.Log("set clickCount is  " + clickCount);
        }
    }

    public int LevelId {
        get {
            Debug.Log("levelId is" + levelId);
            return levelId;
        }
        set {
            Debug.Log("levelId is" + value);
            levelId = value;
        }
    }

    public Item GetPriceItem(int priceId)
    {
        PayConfigItem configItem = PayConfigManager.getPayConfig(priceId);
        // The returned item is CloneItem(2, 10) for any priceId.
        Item item = ItemManager.instance.CloneItem(2, 10);
        return item;
    }

    /// <summary>
    /// Opens a view matched to the level type. Types not listed do nothing.
    /// </summary>
    public void ShowEnergyShortPanel(LevelType type)
    {
        Debug.Log("show package push");
        switch (type)
        {
            case LevelType.EnergyStar:
            case LevelType.关卡时间:
                UIManager.OpenView("OilView", "GameView");
                break;
            case LevelType.关卡限时:
                UIManager.OpenView("TimeView", "GameView");
                break;
            case LevelType.关卡手机充值:
                GameObject obj = UIManager.OpenView("GetPhoneMoneyActionAdvanceView", "GameView");
                // Init reads GameView's counts before SetHuaFeiFuHuoTimes runs, so the view gets
                // the values from before that call.
                GetPhoneMoneyActionAdvanceView.instance.Init(GameView.instance.GetHuaFeiFuHuoTimes(), GameView.instance.GetHuaFeiCount());
                GameView.instance.SetHuaFeiFuHuoTimes();
                break;
        }
    }

    //关卡详情里的推荐位: 显示推荐的物品 (type 为 0 时不推荐)
    public void ShowSuggestPanel(int type, int itemId)
    {
        Debug.Log("show suggest panel type " + type + " itemId " + itemId);
        // When no LevelInfoView is open, the request is only logged.
        if (LevelInfoView.instance != null)
        {
            LevelInfoView.instance.RefreshSuggestBtn(type, itemId);
        }
    }

    public float GetCoinAdd()
    {
        // Always returns 1.
        return 1;
    }
}
