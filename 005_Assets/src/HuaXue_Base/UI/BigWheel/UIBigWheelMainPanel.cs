/*
 * Runs a prize wheel on which each spin moves the player up or down a row of stars, and lighting
 * every star awards the chosen reward item. Show opens the view and calls RefreshPage, which picks
 * the wheel configuration for the competition type and reads its free-item and broadcast settings.
 * init then builds the result, chance and pay-config lists from the manager's config tables and
 * redraws the stars, cost, balances and reward. OnBigWheelStartClick charges the cost, draws a
 * segment by weighted roll and starts DoBigWheel, which animates the spin, applies the segment's
 * star change, grants the reward on a full row and returns to Wheelstart. bigWheelState gates
 * every click, and star progress, the last segment and several flags live in PlayerUtils storage,
 * so they survive across sessions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// The static Show reads instance right after UIManager.OpenView, so Awake must already have run on
/// the opened view by then.
/// </summary>
public class UIBigWheelMainPanel : BaseTweenView
{
    /// <summary>
    /// Each value is cast to int and matched against competition_version or competition_id in the
    /// manager's configs, and it is also part of the PlayerUtils keys.
    /// </summary>
    public enum CompetitionType
    {
        HuaFeiSai =0 ,
        HongBaoSai = 1,
        QiGuoSai = 2,
    }

    /// <summary>
    /// Height in pixels above which RefreshRewardInfo scales the reward sprite down.
    /// </summary>
    public int rewarditemshowimgsize = 200;

    public static UIBigWheelMainPanel instance = null;

    UIBigWheelManager m_UIBigWheelMgr;

    int bigWheelConfigId;
    
    /// <summary>
    /// Configs whose competition_version equals the current type, in manager order. GetBWConfigId
    /// uses entry 0 as the default, and the refresh draw picks from this list.
    /// </summary>
    List<BigWheelConfig> curcompetition_version_bigwheelconfigList;
    /// <summary>
    /// Star change for each wheel segment, parsed from the config's results. Entry i belongs to
    /// WheelList[i]; a positive value adds stars and a negative one removes them.
    /// </summary>
    List<int> bigWheelResultList;
    [HideInInspector]
    public List<int> bigWheelChanceIdList;
    /// <summary>
    /// Segment weights for the current star level, read as percentages by GetWheelResultIndex
    /// against a roll of 0 to 99.
    /// </summary>
    List<int> bigWheelchanceList;

    [HideInInspector]
    public BigWheelState bigWheelState;

    public GameObject fivestarObj;
    public FivestarsDir fivestarsDir;

    public GameObject HadThisItemLabel;

    public GameObject StartButtonObj;

    public RewardInfo m_RewardInfo;
    public CostInfo m_CostInfo;
    public TopInfo m_TopInfo;

    public PlayerInfo m_PlayerInfo;

    /// <summary>
    /// Pending broadcast lines. DoBroadCast shows one only while the broadcast panel is hidden.
    /// </summary>
    Queue<string> broadcastInfos = new Queue<string>();

    public bool isUseRefresh = false;
    public RefreshLine m_RefreshLine;
    public int RefreshCostNum;

    public BroadCastPanel m_BroadCastPanel;

    public Wheel[] WheelList;
    public GameObject WheelsObj;
    public GameObject BigWheelObj;

    public UILabel AlertTipLabel;

    [HideInInspector]
    public CompetitionType curCompetition_type;

    List<int> curFreeItemIdList;
    List<int> curFreeItemUseNumList;

    public UILabel timesLable;

    /// <summary>
    /// Spin state in degrees. Per frame, rotAngle grows by rotSpeed times the serialized deltaTime,
    /// not Time.deltaTime. rotAccSpeed returns to 0.6 in init and after each spin.
    /// </summary>
    float rotSpeed = 0f;
    float rotAccSpeed = 0.6f;
    float rotAngle = 0f;

    public int BigWheelId = 300;

    [HideInInspector]
    public string starpath = "UI/";

    /// <summary>
    /// Sets instance, which Show needs, and caches the manager singleton that every config lookup
    /// in this class reads.
    /// </summary>
    void Awake()
    {
        instance = this;

        m_UIBigWheelMgr = UIBigWheelManager.instance;

        PaymentManager.instance.RegisterCallBack(SDKBuy.instance);
    }

    /// <summary>
    /// True when the current config is single ("Y") and the player already owns its reward.
    /// OnBigWheelStartClick refuses to spin while it is set.
    /// </summary>
    bool hadThisSingleItem = false;

    /// <summary>
    /// Setting bigWheelTempCount to -1 makes the first buy-star offer in this visit use the first
    /// pay id. A rewarditemid of -1 means the saved or default config is used instead of one chosen
    /// by reward item.
    /// </summary>
    public static void Show(CompetitionType competition_type, int rewarditemid)
    {
        UILocalData.bigWheelTempCount = -1;
        UIBigWheelManager.instance.clearAllStars();
        UIManager.OpenView("UIBigWheelMainPanel","None");
        instance.timesLable.text = string.Format(instance.timesWord, instance.maxTimes);
        instance.RefreshPage(competition_type, rewarditemid);
    }

    /// <summary>
    /// Order matters here. The config list must exist before GetBWConfigId, which may read its
    /// first entry. MakeFreeInfo must run before TryToShowHintPanel, which reads the free lists.
    /// thisTimeNeedFree must be set before init, because init calls RefreshCostInfo.
    /// </summary>
    void RefreshPage(CompetitionType competition_type, int rewarditemid)
    {
        curCompetition_type = competition_type;
        curcompetition_version_bigwheelconfigList = instance.GetCurCompetitionVersionBigWheelConfigList(curCompetition_type);

        if (rewarditemid == -1)
        {
            bigWheelConfigId = GetBWConfigId(curCompetition_type);
        }
        else
        {
            bigWheelConfigId = GetBWConfigId(curCompetition_type,rewarditemid);
        }

        MakeFreeInfo(curCompetition_type);
        initBroadCast(curCompetition_type);

        rotAngle = 0;

        hadThisSingleItem = false;
        HadThisItemLabel.SetActive(false);

        // The Free key holds "1" once the first tap has used the free spin. Until then it defaults
        // to "0", which makes this visit's cost free.
        int cRewardItemId = int.Parse(PlayerUtils.GetString("BigWheelManager." + (int)curCompetition_type + ".Free", "0"));

        if (cRewardItemId == 0)
        {
            thisTimeNeedFree = true;
        }
        else
        {
            thisTimeNeedFree = false;
        }

        // Entering Wheelstart plays the reward effect and re-enables start clicks.
        ChangeBigWheelState(BigWheelState.Wheelstart);
        init();

        if (isUseRefresh)
        {
            m_RefreshLine.RefreshLineObj.SetActive(true);
        }
        else
        {
            m_RefreshLine.RefreshLineObj.SetActive(false);
        }

        // init has just recomputed ownership. With refresh enabled, the owned single reward is
        // swapped for another one; otherwise the owned label replaces the stars and the start
        // button.
        if (hadThisSingleItem)
        {
            RefreshRewardItem();
            if (isUseRefresh)
            {
                HadThisItemLabel.SetActive(false);
                fivestarObj.SetActive(true);
                StartButtonObj.SetActive(true);
            }
            else
            {
                HadThisItemLabel.SetActive(true);
                fivestarObj.SetActive(false);
                StartButtonObj.SetActive(false);
            }
            
        }

        // The first broadcast fires after a random delay below BroadCast_MaxTime.
        BroadCastDaoJiShi = UnityEngine.Random.Range(0, m_UIBigWheelMgr.BroadCast_MaxTime);

        TryToShowHintPanel();
    }



    //---------broadcast
    float BroadCastDaoJiShi = 0;

    /// <summary>
    /// Sums the broadcast weights for this competition type. DoBroadCast uses the total as the
    /// exclusive bound of its roll. When broadcasts are off, the previous total is left unchanged.
    /// </summary>
    void initBroadCast(CompetitionType competition_type)
    {
        if (m_UIBigWheelMgr.isUseBroadCast)
        {
            allBroadCastchance = 0;
            for (int i = 0; i < m_UIBigWheelMgr.bwBroadCastConfigList.Count; i++)
            {
                if (m_UIBigWheelMgr.bwBroadCastConfigList[i].competition_version == (int)competition_type)
                    allBroadCastchance += m_UIBigWheelMgr.bwBroadCastConfigList[i].chance;
            }
        }
    }


    int allBroadCastchance = 0;



    /// <summary>
    /// Parses two comma lists that pair up by index. For example, ids "20,21" with needs "3,1" mean
    /// 3 of item 20 or 1 of item 21 can pay for a spin. The last matching config wins, and with no
    /// match both lists keep their previous contents.
    /// </summary>
    void MakeFreeInfo(CompetitionType competition_type)
    {
        for (int i = 0; i < m_UIBigWheelMgr.competitionConfigList.Count; i++)
        {
            if (m_UIBigWheelMgr.competitionConfigList[i].competition_id != (int)competition_type)
                continue;

            string freeitmeids = m_UIBigWheelMgr.competitionConfigList[i].freeitem_ids;

            string[] aryfreeitmeids = freeitmeids.Split(new char[] { ',' });
            curFreeItemIdList = new List<int>();
            for (int j = 0; j < aryfreeitmeids.Length; j++)
            {
                curFreeItemIdList.Add(int.Parse(aryfreeitmeids[j]));
            }

            string freeitmeUseNums = m_UIBigWheelMgr.competitionConfigList[i].freeitem_needNums;
            string[] aryfreeitmeUseNums = freeitmeUseNums.Split(new char[] { ',' });
            curFreeItemUseNumList = new List<int>();
            for (int j = 0; j < aryfreeitmeUseNums.Length; j++)
            {
                curFreeItemUseNumList.Add(int.Parse(aryfreeitmeUseNums[j]));
            }
        }
    }


    /// <summary>
    /// The chosen config id is stored per competition type. On first use, the first config in the
    /// version list is saved, so later visits and DoRefreshRewardItem read the stored choice. An
    /// empty list throws here.
    /// </summary>
    int GetBWConfigId(CompetitionType competition_type)
    {
        int bigWheelConfigId = int.Parse(PlayerUtils.GetString("BigWheelCompetitionVersion." + (int)competition_type, "-1"));

        if (bigWheelConfigId == -1)
        {
            bigWheelConfigId = curcompetition_version_bigwheelconfigList[0].id;
            PlayerUtils.Save("BigWheelCompetitionVersion." + (int)competition_type,"" + bigWheelConfigId);
        }
        return bigWheelConfigId;
    }

    /// <summary>
    /// Returns 0 when no config has this competition version and reward item, and init then looks
    /// up key 0 in the config dictionary.
    /// </summary>
    int GetBWConfigId(CompetitionType competition_type,int rewarditemid)
    {
        for (int i = 0; i < m_UIBigWheelMgr.bigWheelConfigList.Count; i++)
        {
            if (m_UIBigWheelMgr.bigWheelConfigList[i].competition_version == (int)competition_type && m_UIBigWheelMgr.bigWheelConfigList[i].rewarditem_id == rewarditemid)
            {
                return m_UIBigWheelMgr.bigWheelConfigList[i].id;
            }
        }

        return 0;
    }

    /// <summary>
    /// Builds a new list on each call, so callers may keep it without it changing.
    /// </summary>
    public List<BigWheelConfig> GetCurCompetitionVersionBigWheelConfigList(CompetitionType competition_type)
    {
        List<BigWheelConfig> list = new List<BigWheelConfig>();

        for (int i = 0; i < m_UIBigWheelMgr.bigWheelConfigList.Count; i++)
        {
            if (m_UIBigWheelMgr.bigWheelConfigList[i].competition_version == (int)competition_type)
            {
                list.Add(m_UIBigWheelMgr.bigWheelConfigList[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// Format string whose {0} receives the remaining spin count.
    /// </summary>
    public string timesWord = "还剩：{0}次";

    /// <summary>
    /// DoBigWheel shows maxTimes minus curRollTimes after each spin and re-enables the start button
    /// only while that difference is above zero.
    /// </summary>
    public int maxTimes = 10;
    public int curRollTimes = 0;

    public float RotMaxSpeed;
    public float deltaTime;

    public bool useShakeScreen = false;
    public float ShakeScreenConfig_x;
    public float ShakeScreenConfig_y;
    public float ShakeScreenConfig_time;

    public int BigWheelDengSpeed;

    [HideInInspector]
    public int curBigWheelDengSpeed;
    [HideInInspector]
    public int bigwheeldengcount = 0;

    [HideInInspector]
    public int curResult = 0;

    [HideInInspector]
    public int curCostItemId;

    [HideInInspector]
    public int curCostItemNum = 0;

    public UIPanel FlyStarEffectPanel;

    public float starScaleHit = 3.0f;

    /// <summary>
    /// Shakes this panel's GameObject through iTween.ShakePosition, using the configured x/y amount
    /// and duration, only when useShakeScreen is on.
    /// </summary>
    public void ShakeScreen()
    {
        if (useShakeScreen)
        {
            iTween.ShakePosition(gameObject, new Vector3(ShakeScreenConfig_x, ShakeScreenConfig_y, 0), ShakeScreenConfig_time);
        }
    }

    public static UIBigWheelMainPanel SharedBigWheelMain()
    {
        return instance;
    }

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {

    }

    [HideInInspector]
    public List<int> usepaycfgidList;

    /// <summary>
    /// Percentage from 0 to 100 that DoBigWheel compares against Random.Range(0, 100) to decide
    /// whether to offer bought stars.
    /// </summary>
    public int buyStarChance;

    public GameObject ChanceComeEffectObj;
    bool ChanceCome = false;
    int playtimes = 0;

    /// <summary>
    /// Minimum number of spins since the last init before the buy-star offer can appear.
    /// </summary>
    public int SetShowChanceNeedPlayTimes;

    /// <summary>
    /// Shows the hint once per competition type. It is skipped after doHintOK has stored 1, or when
    /// the last free-item id is -1. With ids "20,21" and needs "3,1" it shows item 21 with count 1.
    /// </summary>
    private void TryToShowHintPanel()
    {
        int ishint = int.Parse(PlayerUtils.GetString("BigWheelManager." + (int)curCompetition_type + ".Hint","0"));
        if (ishint == 1)
            return;

        int rewarditemid = curFreeItemIdList[curFreeItemIdList.Count - 1];
        if (rewarditemid == -1)
            return;

        int needCount = curFreeItemUseNumList[curFreeItemUseNumList.Count - 1];
        UIBigWheelHintPanel.Show(rewarditemid, needCount);
    }

    /// <summary>
    /// Stores the flag that TryToShowHintPanel checks, so the hint stays hidden for this
    /// competition type from now on.
    /// </summary>
    public void doHintOK()
    {
        PlayerUtils.Save("BigWheelManager." + (int)curCompetition_type + ".Hint", 1);
    }

    /// <summary>
    /// Logs the intent before any check, so rejected taps are logged too. A refresh is allowed only
    /// from Wheelstart. If coins fall short, it opens a purchase, and OnPayDaiBiResult only updates
    /// the balances; the refresh does not continue.
    /// </summary>
    public void OnRefreshClick()
    {
        LogSender.SaveIntentPayInfo(PayReason.OpenBigWheel, BigWheelId, -1, -1, PayPos.BigWheel, "");
        if (bigWheelState == BigWheelState.Wheelend)
            return;

        if (bigWheelState == BigWheelState.Wheeling)
            return;

        if (bigWheelState == BigWheelState.Refreshing)
            return;
        
        if (ItemManager.instance.GetItem(ItemID.Coin).Count < RefreshCostNum)
        {
            PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Coin, 10000,OnPayDaiBiResult);
            return;
        }

        ItemManager.instance.UseItem(ItemID.Coin, RefreshCostNum);
        RefreshRewardItem();
    }

    /// <summary>
    /// Does nothing when refresh is disabled. Otherwise it runs the refresh as a coroutine so the
    /// fade can span frames.
    /// </summary>
    void RefreshRewardItem()
    {
        if (!isUseRefresh)
            return;

        StartCoroutine(DoRefreshRewardItem());
    }

    /// <summary>
    /// Fades the reward sprite by 0.03 per frame (about 33 frames from alpha 1). It then picks a
    /// random config other than the current one, skipping single rewards the player already owns.
    /// The pick is saved and reloaded through GetBWConfigId, and init restores alpha to 1.
    /// </summary>
    IEnumerator DoRefreshRewardItem()
    {
        ChangeBigWheelState(BigWheelState.Refreshing);
        yield return null;
        while (m_RewardInfo.RewardItem.GetComponent<UISprite>().alpha > 0.03)
        {
            m_RewardInfo.RewardItem.GetComponent<UISprite>().alpha -= 0.03f;
            yield return null;
        }

        int oldConfigId = bigWheelConfigId;
        int clistcount = curcompetition_version_bigwheelconfigList.Count;
        List<int> cindexlist = new List<int>();
        for (int i = 0; i < clistcount; i++)
        {
            if (curcompetition_version_bigwheelconfigList[i].id == oldConfigId)
            {
                continue;
            }
            else if (!curcompetition_version_bigwheelconfigList[i].ifsingle.Equals("Y") || ItemManager.instance.GetItem((ItemID)curcompetition_version_bigwheelconfigList[i].rewarditem_id).Count <= 0)
            {
                cindexlist.Add(i);
            }
        }

        // When every other config is excluded, the current one stays. An index of -1 from
        // FindIndex falls back to entry 0.
        if (cindexlist.Count == 0)
        {
            int currentIndex = curcompetition_version_bigwheelconfigList.FindIndex(c => c.id == oldConfigId);
            cindexlist.Add(currentIndex < 0 ? 0 : currentIndex);
        }

        int randomnum = UnityEngine.Random.Range(0, cindexlist.Count);
        PlayerUtils.Save("BigWheelCompetitionVersion." + (int)curCompetition_type, "" + curcompetition_version_bigwheelconfigList[cindexlist[randomnum]].id);

        bigWheelConfigId = GetBWConfigId(curCompetition_type);

        MakeFreeInfo(curCompetition_type);

        initBroadCast(curCompetition_type);

        ChangeBigWheelState(BigWheelState.Wheelstart);
        init();
        yield return null;
    }

    /// <summary>
    /// Requires bigWheelConfigId to be a key in bigWheelConfigDict. ResetChances needs both the
    /// chance id list and curlevel. RefreshCostInfo must run before RefreshTopInfo, which shows the
    /// balance of curCostItemId.
    /// </summary>
    void init()
    {
        rotSpeed = 0f;
        rotAccSpeed = 0.6f;

        hadThisSingleItem = false;
        HadThisItemLabel.SetActive(false);

        if (DataItemCenter.GetItemCount(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id) > 0
            && m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].ifsingle.Equals("Y"))
        {
            hadThisSingleItem = true;
        }
        

        bigWheelResultList = GetResultList(bigWheelConfigId);
        bigWheelChanceIdList = GetChanceIdList(bigWheelConfigId);
        usepaycfgidList = GetUsePayIdList(bigWheelConfigId);

        // Star progress is stored per config, with -1 when missing. Assigning it to curlevel
        // copies it into the shared curlevel key that the rest of the class reads.
        curlevel = int.Parse(PlayerUtils.GetString("BigWheelManager." + bigWheelConfigId, "-1"));
        if (curlevel < 0)
            curlevel = 0;

        ResetChances(curlevel);

        CreateFiveStars(bigWheelChanceIdList.Count, fivestarsDir);
        RefreshFiveStars(curlevel);
        RefreshRewardInfo();
        RefreshCostInfo();
        RefreshTopInfo();

        m_RefreshLine.refreshNum.text = "" + RefreshCostNum;

        RefreshResults();

        ChanceCome = false;
        ChanceComeEffectObj.SetActive(false);
        // Spins counted for the buy-star offer restart with every init, so
        // SetShowChanceNeedPlayTimes applies per config load.
        playtimes = 0;

        string playerid = AldeniaManager.instance.aldeniaSDK.getUid();
        m_PlayerInfo.playerId.text = playerid;
        m_PlayerInfo.PlayInfoObj.SetActive(true);
    }

    /// <summary>
    /// One pay-config id per star level, indexed by curlevel in RefreshCostInfo and
    /// OnBigWheelStartClick.
    /// </summary>
    List<int> GetUsePayIdList(int bWConfigId)
    {
        List<int> list = new List<int>();
        string usepaycfgstr = m_UIBigWheelMgr.bigWheelConfigDict[bWConfigId].use_payconfigs;
        string[] ary = usepaycfgstr.Split(new char[] { ',' });
        for (int j = 0; j < ary.Length; j++)
        {
            list.Add(int.Parse(ary[j]));
        }

        return list;
    }

    /// <summary>
    /// There are three cases: an owned single reward costs nothing and hides the cost, a pending
    /// free spin shows the free label, and otherwise the level's pay config sets the price. A coin
    /// price wins over a diamond price, and with both zero the cost is zero coins. The first free
    /// item the player holds enough of then replaces that price.
    /// </summary>
    void RefreshCostInfo()
    {
        if (hadThisSingleItem)
        {
            m_CostInfo.daibi_sprite.gameObject.SetActive(false);
            m_CostInfo.daibi_num.gameObject.SetActive(false);
            m_CostInfo.FreeLabel.gameObject.SetActive(false);
            curCostItemId = (int)ItemID.Coin;
            curCostItemNum = 0;
        }
        else if (thisTimeNeedFree)
        {
            m_CostInfo.FreeLabel.gameObject.SetActive(true);
            m_CostInfo.daibi_num.gameObject.SetActive(false);
            m_CostInfo.daibi_sprite.gameObject.SetActive(false);
            curCostItemId = (int)ItemID.Coin;
            curCostItemNum = 0;
        }
        else
        {
            m_CostInfo.FreeLabel.gameObject.SetActive(false);
            m_CostInfo.daibi_num.gameObject.SetActive(true);
            m_CostInfo.daibi_sprite.gameObject.SetActive(true);
            int usepayconfigid = usepaycfgidList[curlevel];
            PayConfigItem cost = PayConfigManager.getPayConfig(usepayconfigid);
            if (cost.priceInCoin > 0)
            {
                curCostItemId = (int)ItemID.Coin;
                curCostItemNum = cost.priceInCoin;
            }
            else if (cost.priceInDiamond > 0)
            {
                curCostItemId = (int)ItemID.CashCoupon;
                curCostItemNum = cost.priceInDiamond;
            }
            else
            {
                curCostItemId = (int)ItemID.Coin;
                curCostItemNum = 0;
            }
            bool has = false;
            for (int i = 0; i < curFreeItemIdList.Count;i++)
            {
                // A free-item list of exactly one 0 entry means no free items, so the paid price
                // stays.
                if (curFreeItemIdList.Count == 1 && curFreeItemIdList[0] == 0)
                {
                    break;
                }else if (ItemManager.instance.GetItem((ItemID)curFreeItemIdList[i]).Count >= curFreeItemUseNumList[i])
                {
                    curCostItemId = curFreeItemIdList[i];
                    curCostItemNum = curFreeItemUseNumList[i];
                    has = true;
                    break;
                }
            }
            m_CostInfo.daibi_sprite.spriteName = ItemManager.instance.GetItem((ItemID)curCostItemId).spriteName;

            // When a free item pays, the label reads "owned / needed"; otherwise it shows just the
            // needed amount.
            if(!has)
                m_CostInfo.daibi_num.text = "" + curCostItemNum;
            else
                m_CostInfo.daibi_num.text = "" + DataItemCenter.GetItemCount(815) + " / "+curCostItemNum;

        }
    }

    /// <summary>
    /// Needs at least WheelList.Length results. Sprite names are built from the sign and the
    /// absolute value, so -2 becomes the green minus and green 2, and 0 is drawn as red plus 0.
    /// </summary>
    void RefreshResults()
    {
        for (int i = 0; i < WheelList.Length; i++)
        {
            int num = bigWheelResultList[i];
            if (num >= 0)
            {
                WheelList[i].signsprite.spriteName = "zhuanpan_font_red_+";
                WheelList[i].numsprite.spriteName = "zhuanpan_font_red_" + num;
            }
            else
            {
                WheelList[i].signsprite.spriteName = "zhuanpan_font_green_-";
                WheelList[i].numsprite.spriteName = "zhuanpan_font_green_" + (0-num);
            }
        }
    }

    void RefreshTopInfo()
    {
        m_TopInfo.daibiInfo_1.daibi_sprite.spriteName = ItemManager.instance.GetItem(ItemID.Coin).spriteName;
        m_TopInfo.daibiInfo_1.daibi_num.text = "" + ItemManager.instance.GetItem(ItemID.Coin).Count;

        m_TopInfo.daibiInfo_2.daibi_sprite.spriteName = ItemManager.instance.GetItem((ItemID)curCostItemId).spriteName;
		m_TopInfo.daibiInfo_2.daibi_num.text = "" + ItemManager.instance.GetItem ((ItemID)curCostItemId).Count;
    }

    /// <summary>
    /// MakePixelPerfect resets the sprite to its native size. If it is taller than
    /// rewarditemshowimgsize, both axes are scaled down, so a 400-pixel-high sprite with a limit of
    /// 200 gets scale 0.5. Alpha returns to 1 to undo the refresh fade.
    /// </summary>
    void RefreshRewardInfo()
    {
        if (m_RewardInfo.NumLabel != null)
            m_RewardInfo.NumLabel.gameObject.SetActive(false);

        m_RewardInfo.RewardName.text = ItemManager.instance.GetItem((ItemID)m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id).name;

        m_RewardInfo.RewardItem.GetComponent<UISprite>().spriteName = ItemManager.instance.GetItem((ItemID)m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id).spriteName;

        m_RewardInfo.RewardItem.GetComponent<UISprite>().MakePixelPerfect();

        m_RewardInfo.RewardItem.transform.localScale = Vector3.one;
        if (m_RewardInfo.RewardItem.GetComponent<UISprite>().height > rewarditemshowimgsize)
        {
            float scaleimg =(float)rewarditemshowimgsize /(float)m_RewardInfo.RewardItem.GetComponent<UISprite>().height;
            Vector3 curScale = m_RewardInfo.RewardItem.transform.localScale;
            m_RewardInfo.RewardItem.transform.localScale = new Vector3(scaleimg, scaleimg, curScale.z);  
        }

        m_RewardInfo.RewardItem.GetComponent<UISprite>().alpha = 1;
    }

    /// <summary>
    /// Removes the old stars and spaces the new ones 45 units apart, centred on the container. For
    /// 5 stars the start is -112.5 + 22.5 = -90, giving -90, -45, 0, 45 and 90 on the chosen axis.
    /// </summary>
    void CreateFiveStars(int fCount,FivestarsDir dir)
    {
        foreach (Transform t in fivestarObj.transform)
        {
            Destroy( t.gameObject );
        }

        float fivestareYInterval = 45;

        if (dir == FivestarsDir.Horizontally)
        {
            float fivestar_xstart = -(fCount * fivestareYInterval / 2.0f) + fivestareYInterval / 2.0f;

            for (int i = 0; i < fCount; i++)
            {
                GameObject fiveStarObj_show = (GameObject)Instantiate(Resources.Load(starpath + "FiveStar", typeof(GameObject)));
                fiveStarObj_show.transform.parent = fivestarObj.transform;
                fiveStarObj_show.name = "FiveStar_" + i;
                fiveStarObj_show.transform.localScale = Vector3.one;
                fiveStarObj_show.transform.localPosition = new Vector3(fivestar_xstart + fivestareYInterval * i, 0.0f, 0.0f);
            }
        }
        else
        {
            float fivestar_xstart = -(fCount * fivestareYInterval / 2.0f) + fivestareYInterval / 2.0f;

            for (int i = 0; i < fCount; i++)
            {
                GameObject fiveStarObj_show = (GameObject)Instantiate(Resources.Load(starpath + "FiveStar", typeof(GameObject)));
                fiveStarObj_show.transform.parent = fivestarObj.transform;
                fiveStarObj_show.name = "FiveStar_" + i;
                fiveStarObj_show.transform.localScale = Vector3.one;
                fiveStarObj_show.transform.localPosition = new Vector3(0.0f, fivestar_xstart + fivestareYInterval * i, 0.0f);
            }
        }
    }

    /// <summary>
    /// Expects children named FiveStar_i, each with YellowFiveStar and BlackFiveStar. Stars below
    /// clevel are lit. Without animation the yellow objects are simply toggled. With animation,
    /// each lost star is hidden and a FlyStar is spawned toward the landed segment's star sprite,
    /// and each gained star lights after DoFlyStarAnim, staggered 0.2 s apart.
    /// </summary>
    void RefreshFiveStars(int clevel,bool useFlyAnim = false, bool _isHitStar = false)
    {
        float delaytimer = 0f;
        for (int i = 0; i < bigWheelChanceIdList.Count; i++)
        {
            Transform findObj = fivestarObj.transform.FindChild("FiveStar_" + i);
            GameObject yellowObj = findObj.FindChild("YellowFiveStar").gameObject;
            GameObject blackObj = findObj.FindChild("BlackFiveStar").gameObject;
            if (i >= clevel)
            {
                if (useFlyAnim)
                {
                    if (yellowObj.activeSelf)
                    {
                        yellowObj.SetActive(false);

                        GameObject obj_flyStar = (GameObject)Instantiate(Resources.Load(starpath + "FlyStar", typeof(GameObject)));
                        if (obj_flyStar != null && FlyStarEffectPanel != null)
                        {
                            if (_isHitStar == false)
                            {
                                obj_flyStar.transform.parent = FlyStarEffectPanel.transform;
                                obj_flyStar.transform.position = yellowObj.transform.position;
                                obj_flyStar.transform.localScale = Vector3.one;

                                // Delay shrinks by 0.1 for each star further above clevel, so
                                // stars at clevel and clevel+1 use 0.6 and 0.5.
                                obj_flyStar.GetComponent<UIBigWheelFlyStar>().SetParams(WheelList[curIndex].starsprite.transform.position, iTween.EaseType.easeInCubic, 1, 0.6f - (i - clevel) * 0.1f, Vector3.one);
                                obj_flyStar.SetActive(true);
                            }
                            else
                            {
                                // The hit variant starts the flying star on the segment itself,
                                // enlarged by starScaleHit.
                                obj_flyStar.transform.parent = FlyStarEffectPanel.transform;
                                obj_flyStar.transform.position = WheelList[curIndex].starsprite.transform.position;
                                obj_flyStar.transform.localScale = Vector3.one*starScaleHit;

                                obj_flyStar.GetComponent<UIBigWheelFlyStar>().SetParams(WheelList[curIndex].starsprite.transform.position, iTween.EaseType.easeInCubic, 1, 0.6f - (i - clevel) * 0.1f, Vector3.one);
                                obj_flyStar.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    yellowObj.SetActive(false);
                }
            }
            else
            {
                if (useFlyAnim)
                {
                    if (!yellowObj.activeSelf)
                    {
                        StartCoroutine(DoFlyStarAnim(WheelList[curIndex].starsprite.transform, yellowObj.transform, delaytimer));
                        delaytimer += 0.2f;
                    }
                }
                else
                {
                    yellowObj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Spawns a FlyStar from start toward end. After 1 + delay seconds it turns the target star on
    /// and plays its animation, whether or not the flying star could be spawned.
    /// </summary>
    IEnumerator DoFlyStarAnim(Transform start, Transform end, float delay)
    {
        GameObject obj_flyStar = (GameObject)Instantiate(Resources.Load(starpath + "FlyStar", typeof(GameObject)));
        if (obj_flyStar != null && FlyStarEffectPanel != null)
        {
            obj_flyStar.transform.parent = FlyStarEffectPanel.transform;
            obj_flyStar.transform.position = start.position;
            obj_flyStar.transform.localScale = Vector3.one;

            Vector3 _startSize = new Vector3(1.2f, 1.2f, 1);
            obj_flyStar.GetComponent<UIBigWheelFlyStar>().SetParams(end.position, iTween.EaseType.easeInCubic, 1, delay, _startSize);
            obj_flyStar.SetActive(true);
        }
        yield return new WaitForSeconds(1 + delay);
        end.gameObject.SetActive(true);
        end.animation.Play();
        yield return null;
    }
    
    /// <summary>
    /// Parses the config's chancesid comma list into ints; int.Parse throws on an empty or
    /// non-numeric entry.
    /// </summary>
    List<int> GetChanceIdList(int bWConfigId)
    {
        List<int> list = new List<int>();

        string chancecfgstr = m_UIBigWheelMgr.bigWheelConfigDict[bWConfigId].chancesid;
        
        string[] ary = chancecfgstr.Split(new char[] { ',' });
        for (int j = 0; j < ary.Length; j++)
        {
            list.Add(int.Parse(ary[j]));
        }
        
        return list;
    }

    /// <summary>
    /// Parses the config's results comma list in the same way; each value is the star change for
    /// one segment.
    /// </summary>
    List<int> GetResultList(int bWConfigId)
    {
        List<int> list = new List<int>();

        string resultcfgstr = m_UIBigWheelMgr.bigWheelConfigDict[bWConfigId].results;
        string[] ary = resultcfgstr.Split(new char[] { ',' });
        for (int j = 0; j < ary.Length; j++)
        {
            list.Add(int.Parse(ary[j]));
        }

        return list;
    }

    /// <summary>
    /// clevel must be a valid index into bigWheelChanceIdList, and the id found there must be a key
    /// in bigWheelChanceConfigDict. The parsed weights replace bigWheelchanceList.
    /// </summary>
    void ResetChances(int clevel)
    {
        int configId = bigWheelChanceIdList[clevel];
        bigWheelchanceList = new List<int>();

        string cfgstr = m_UIBigWheelMgr.bigWheelChanceConfigDict[configId].chances;
        
        string[] ary = cfgstr.Split(new char[] { ',' });
        for (int j = 0; j < ary.Length; j++)
        {
            bigWheelchanceList.Add(int.Parse(ary[j]));
        }
    }

    /// <summary>
    /// Besides storing the state, this starts the reward effect on Wheelstart and stops it on
    /// Refreshing. The other states leave the effect as it is.
    /// </summary>
    void ChangeBigWheelState(BigWheelState newState)
    {
        bigWheelState = newState;

        if (newState == BigWheelState.Wheelstart)
        {
            m_RewardInfo.Effects.GetComponent<UIBigWheelRewardEffect>().Play();
        }

        if (newState == BigWheelState.Refreshing)
        {
            m_RewardInfo.Effects.GetComponent<UIBigWheelRewardEffect>().Stop();
        }
    }

    /// <summary>
    /// Only a successful purchase refreshes the balances; the spin or refresh that asked for it has
    /// to be tapped again.
    /// </summary>
    void OnPayDaiBiResult(bool result, int param1, int param2){
        if(result){
            RefreshTopInfo();
        }
    }

    /// <summary>
    /// Every get and set goes to one shared storage key, not to the per-config key. init loads the
    /// per-config value into it, and DoBigWheel and doBuyStarSucess write it back.
    /// </summary>
    int curlevel
    {
        get
        {
            return PlayerUtils.GetInt("BigWheel.curlevel", 0);
        }

        set
        {
            PlayerUtils.Save("BigWheel.curlevel", value);
        }
    }

    public void OnAddCoinClick()
    {
    }
    public void OnAddDaiBiClick() {
    }

    /// <summary>
    /// Leaving is blocked while the wheel spins. The start view is preferred over the end view when
    /// both exist, and the panel closes in every other case.
    /// </summary>
    public void OnBackClick()
    {
        if (bigWheelState == BigWheelState.Wheeling)
        {
            UIManager.instance.ShowAlertTip("还没有转完哦！");
            return;
        }

        if (GetPhoneMoneyStartView.instance != null)
        {
            GetPhoneMoneyStartView.instance.ShowView();
            GetPhoneMoneyStartView.instance.ResetClickType();
        }
        else if (GetPhoneMoneyEndView.instance != null)
        {
            GetPhoneMoneyEndView.instance.ShowView();
            GetPhoneMoneyEndView.instance.ResetClickType();
        }
            UIManager.CloseView("UIBigWheelMainPanel");
    }

    bool thisTimeNeedFree = false;

    /// <summary>
    /// Spins only from Wheelstart and only without an owned single reward. The free flag is saved
    /// on this tap even when the purchase path follows. If the player holds too little of the cost
    /// item, a purchase starts with the level's priceInLess and no spin happens.
    /// </summary>
    public void OnBigWheelStartClick()
    {
        LogSender.SaveIntentPayInfo(PayReason.OpenBigWheel, BigWheelId, -1, -1, PayPos.BigWheel, "");
		if (bigWheelState != BigWheelState.Wheelstart)
			return;

		if (hadThisSingleItem)
			return;

        if (thisTimeNeedFree)
        {
            thisTimeNeedFree = false;
            PlayerUtils.Save("BigWheelManager." + (int)curCompetition_type + ".Free", "1");
        }

        

        int curItemOwnCount = ItemManager.instance.GetItem((ItemID)curCostItemId).Count;
        int needCost = curCostItemNum;

        if (curItemOwnCount < needCost)
        {
            int usepayconfigid = usepaycfgidList[curlevel];
            PayConfigItem cost = PayConfigManager.getPayConfig(usepayconfigid);

            PaymentManager.instance.StartBuyItem(-1, curCostItemId, cost.priceInLess, OnPayDaiBiResult);
        }
        else
        {
            Item curItem = DataItemCenter.GetItem(curCostItemId);
            UIManager.instance.ShowAlertTip("消耗" + curItem.name + "×" + needCost);
            StartButtonObj.SetActive(false);
            BigWheelObj.animation.Play("bigWheelClick");
            //最终转到哪个位置
            int index = GetWheelResultIndex();
            curIndex = index;
            playtimes++;

            //从服务器拿东西
            int addC = bigWheelResultList[index];
            bool needLinkServer = false;
            // For server-backed configs, a spin that would reach the full row first stores "false"
            // and asks the SDK for the card. For example, level 3 of 5 with +2 gives 5 ≥ 5.
            // OnGotResult later writes the answer that DoBigWheel reads.
            if (addC > 0)
            {
                if (curlevel + addC >= bigWheelChanceIdList.Count && m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].fromserver.Equals("Y"))
                {
                    needLinkServer = true;

                    PlayerUtils.Save("BigWheelReward." + m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, "false");
                    AldeniaManager.instance.aldeniaSDK.GetCardData(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, OnGotResult, true);
                }
            }

            // The coroutine runs up to its first yield here. The cost is then consumed and the
            // state set to Wheeling before the next frame.
            StartCoroutine(DoBigWheel(index, needLinkServer));

            ItemManager.instance.UseItem((ItemID)curCostItemId,curCostItemNum);
            RefreshTopInfo();

            ChangeBigWheelState(BigWheelState.Wheeling);
        }
    }

    /// <summary>
    /// Records the SDK answer under the reward-item key. DoBigWheel reads it after the spin has
    /// slowed, so an answer that comes in time can let the winning segment stand.
    /// </summary>
    void OnGotResult(bool give)
    {
        if (give)
        {
            PlayerUtils.Save("BigWheelReward." + m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, "true");
        }
        else
        {
            PlayerUtils.Save("BigWheelReward." + m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, "false");            
        }
    }

    /// <summary>
    /// Accelerates, capped at RotMaxSpeed, until 720° past the start angle. It then slows with a
    /// deceleration that drops 1% per frame until 1080° past it, before the stop phase.
    /// </summary>
    IEnumerator DoBigWheel(int index,bool needLinkServer)
    {
        curRollTimes++;
        int curtimes = maxTimes - curRollTimes;
        timesLable.text = string.Format(timesWord, curtimes);

        curBigWheelDengSpeed = BigWheelDengSpeed;

        float min_mid_angle = rotAngle + 720f;
        float mid_angle = rotAngle + 1080f;
        yield return null;
        while (rotAngle < min_mid_angle)
        {
            if (rotSpeed < RotMaxSpeed)
                rotSpeed += rotAccSpeed;
            rotAngle += rotSpeed * deltaTime;
            WheelsObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -rotAngle);
            yield return null;
        }
        while (rotAngle < mid_angle)
        {
            rotAccSpeed = 0.99f * rotAccSpeed;
            rotSpeed -= rotAccSpeed;
            rotAngle += rotSpeed * deltaTime;
            WheelsObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -rotAngle);
            yield return null;

        }

        // When the server flag is still "false", the result moves forward segment by segment,
        // wrapping by modulo, to the first one that leaves curlevel short of a full row.
        if (needLinkServer)
        {
            string pstr = PlayerUtils.GetString("BigWheelReward." + m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, "false");
            if (pstr.Equals("false"))
            {
                bool ready1 = true;
                while (ready1)
                {
                    index++;
                    index %= bigWheelResultList.Count;
                    if (curlevel + bigWheelResultList[index] < bigWheelChanceIdList.Count)
                    {
                        ready1 = false;
                    }
                }

                curIndex = index;
            }
        }

        // Eight segments of 45°. The target is four full turns plus the centre of segment index,
        // so index 2 gives 1440 + 337.5 - 90 = 1687.5.
        float target_angle = (float)(360.0 * 4 + (360 - (360 / 8f) * 0.5) - 45 * index);
        Debug.Log("index:" + index + ",targetAngle:" + target_angle);
        float distince_per_frame = rotSpeed * deltaTime;
        // With constant deceleration, the stopping distance is half of speed times frames. So
        // frames ≈ 2 × remaining / step, and the deceleration spreads the current speed over those
        // frames.
        float predict_frame_count = (target_angle - rotAngle) * 2 / distince_per_frame;

        rotAccSpeed = rotSpeed / (predict_frame_count - 1);
        yield return null;
        while (rotAngle < target_angle && rotSpeed !=0)
        {
            rotAngle += rotSpeed * deltaTime;
            WheelsObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -rotAngle);

            rotSpeed -= rotAccSpeed;

            if (rotSpeed < 0f)
                rotSpeed = 0;

            yield return null;
        }
        rotSpeed = 0f;
        rotAccSpeed = 0.6f;

        // Brings the final angle back below 360 while keeping the same segment, so the next spin's
        // 720° and 1080° marks start from a small value.
        rotAngle = (float)(360 - (360/8f) * 0.5-45 * index);
        WheelsObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -rotAngle);

        yield return null;

        // Applies the segment's star change and clamps it to 0 through the star count. A
        // non-negative result sets the light speed to 2.
        curlevel += bigWheelResultList[index];
        curResult = bigWheelResultList[index];
        if (curResult >= 0)
        {
            curBigWheelDengSpeed = 2;
        }

        if (curlevel < 0)
            curlevel = 0;

        if (curlevel > bigWheelChanceIdList.Count)
            curlevel = bigWheelChanceIdList.Count;

        // The buy-star offer needs at least three missing stars, enough spins since init, and a
        // roll below buyStarChance.
        if (curlevel < bigWheelChanceIdList.Count - 2)
        {
            if (playtimes>=SetShowChanceNeedPlayTimes)
            {
                int crandomFortune = UnityEngine.Random.Range(0, 100);
                if (crandomFortune < buyStarChance)
                {
                    ChanceCome = true;
                    ChanceComeEffectObj.SetActive(true);
                }
            }
        }

        RefreshFiveStars(curlevel, true, false);

        PlayerUtils.Save("BigWheelManager." + bigWheelConfigId, curlevel);

        ChangeBigWheelState(BigWheelState.Wheelend);

        // On a full row, the reward is added and logged, and the stored per-config level goes back
        // to 0. curlevel stays full through the 2-second pause, so all stars remain lit, and is
        // reset afterwards.
        if (curlevel == bigWheelChanceIdList.Count)
        {
            ItemManager.instance.AddItem(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, 1);

            Item item = ItemManager.instance.CloneItem(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, 1);
            AldeniaManager.instance.logSender.SendCollectInfo(item, (int)AldeniaLogAddType.BigWheel);

            PlayerUtils.Save("BigWheelManager."+bigWheelConfigId, 0);

            if (m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].fromserver.Equals("Y"))
            {
                AldeniaManager.instance.aldeniaSDK.GetCardData(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, OnGetEmail, false);
            }
        }



        yield return new WaitForSeconds(2f);

        if (curlevel == bigWheelChanceIdList.Count)
        {
            ShowBigWinPanelObj();
            curlevel = 0;
        }
        else {
            if (ChanceCome)
            {
                ChanceComeEffectObj.SetActive(false);
                ShowBuyStarPanelObj();
                ChanceCome = false;
            }
        }
        // The start button was hidden on click and comes back only while spins remain.
        if (curtimes>0)
            StartButtonObj.SetActive(true);

        // Runs after a possible reset to 0, so the weights always belong to a valid level.
        ResetChances(curlevel);
        
        RefreshCostInfo();
        ChangeBigWheelState(BigWheelState.Wheelstart);
        yield return null;
    }

    void OnGetEmail(bool param)
    {
        Debug.Log("getEmail");
    }

    /// <summary>
    /// The light counter runs in the three wheel states and wraps after it passes
    /// curBigWheelDengSpeed. With speed 2 it goes 1, 2, 0, 1 and so on, and it pauses while
    /// Refreshing.
    /// </summary>
    void Update()
    {
        DoBroadCast();
        switch (bigWheelState)
        {
            case BigWheelState.Wheelstart:
                bigwheeldengcount++;
                if (bigwheeldengcount > curBigWheelDengSpeed)
                {
                    bigwheeldengcount = 0;
                }
                break;

            case BigWheelState.Wheeling:
                bigwheeldengcount++;
                if (bigwheeldengcount > curBigWheelDengSpeed)
                {
                    bigwheeldengcount = 0;
                }
                break;

            case BigWheelState.Wheelend:
                bigwheeldengcount++;
                if (bigwheeldengcount > curBigWheelDengSpeed)
                {
                    bigwheeldengcount = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Runs only when broadcasts are on and the payment SDK reports no internet. When the countdown
    /// expires, it rolls an int below the weight total and walks the cumulative weights of this
    /// competition type. With weights 10 and 30, a roll of 25 picks the second entry; with no
    /// match, entry 0 is used.
    /// </summary>
    void DoBroadCast()
    {
        if (!m_UIBigWheelMgr.isUseBroadCast)
            return;

        if (PaymentManager.instance.paymentSdk._isHaveInternet)
            return;

        if (BroadCastDaoJiShi <= 0)
        {
            float crandom  = UnityEngine.Random.Range(0, allBroadCastchance);
            float idchance = 0;
            int randomvalue = 0;
            for(int i = 0 ;i <m_UIBigWheelMgr.bwBroadCastConfigList.Count;i++)
            {
                if (m_UIBigWheelMgr.bwBroadCastConfigList[i].competition_version == (int)curCompetition_type)
                {
                    idchance += m_UIBigWheelMgr.bwBroadCastConfigList[i].chance;
                    if (crandom < idchance)
                    {
                        randomvalue = i;
                        break;
                    }
                }
            }

            // The number falls in 1001 to 9998. The middle text comes from any config entry, and
            // the item name and count come from the weighted pick.
            int RanWinNum = UnityEngine.Random.Range(1001, 9999);
            string desc = "玩家：*******" + RanWinNum;
            int rantmp = UnityEngine.Random.Range(0, m_UIBigWheelMgr.bwBroadCastConfigList.Count);
            desc += m_UIBigWheelMgr.bwBroadCastConfigList[rantmp].desc;
            
            
            string allString = desc + m_UIBigWheelMgr.bwBroadCastConfigList[randomvalue].itemname + "x" + m_UIBigWheelMgr.bwBroadCastConfigList[randomvalue].itemnum+"!";

            broadcastInfos.Enqueue(allString);
            BroadCastDaoJiShi = UnityEngine.Random.Range(0, m_UIBigWheelMgr.BroadCast_MaxTime);
        }
        else
        {
            BroadCastDaoJiShi -= Time.deltaTime;
        }

        // Shows at most one queued line at a time, and only while the broadcast panel object is
        // inactive.
        if (broadcastInfos.Count > 0 && !m_BroadCastPanel.BroadCastPanelObj.activeSelf)
        {
            m_BroadCastPanel.showInfo.text = broadcastInfos.Dequeue();
            m_BroadCastPanel.BroadCastPanelObj.SetActive(true);
        }

    }

    void ShowBigWinPanelObj()
    {
        UIBigWheelBigWinPanel.Show(bigWheelConfigId);
    }

    /// <summary>
    /// Walks cumulative weights against a roll of 0 to 99. With weights 50, 30 and 20, a roll of 65
    /// passes 50, falls under 80 and gives index 1. A roll that no running total exceeds leaves
    /// index 0.
    /// </summary>
    int GetWheelResultIndex()
    {
        int index = 0;

        int randomFortune = UnityEngine.Random.Range(0, 100);

        int tmp = 0;
        for (int i = 0; i < bigWheelchanceList.Count; i++)
        {
            tmp += bigWheelchanceList[i];
            if (randomFortune < tmp)
            {
                index = i;
                break;
            }
        }
       
        return index;
    }
    
    public void ShowBuyStarPanelObj()
    {
        // Pay ids may be split by '_' or ','. Each offer in a visit moves one entry forward and
        // stops at the last, so "7_8_9" offers 7, 8, 9, 9 and so on.
        string ary_paycfgids = m_UIBigWheelMgr.competitionConfigList[(int)curCompetition_type].buystar_payid;
        string[] ary = ary_paycfgids.Split(new char[] { '_', ',' });

        UILocalData.bigWheelTempCount++;
        int index = Mathf.Min(ary.Length-1, UILocalData.bigWheelTempCount);
        UIBigWheelBuyStarPanel.Show(curlevel, int.Parse(ary[index]));
    }


    void OnClose()
    {
        OnBackClick();
    }

    /// <summary>
    /// Stored landed segment. RefreshFiveStars uses its star sprite as the anchor for flying stars.
    /// </summary>
    int curIndex
    {
        get
        {
            return PlayerUtils.GetInt("BigWheel.curIndex", 0);
        }

        set
        {
            PlayerUtils.Save("BigWheel.curIndex", value);
        }
    }

    /// <summary>
    /// Adds two stars, animates only the newly lit ones, persists the level for this config and
    /// reloads the weights for it.
    /// </summary>
    public void doBuyStarSucess()
    {
        curlevel += 2;
        RefreshFiveStars(curlevel, true);
        PlayerUtils.Save("BigWheelManager." + bigWheelConfigId, curlevel);

        ResetChances(curlevel);
    }

    /// <summary>
    /// Server-backed rewards open the SDK rank view. A single reward is either swapped through
    /// refresh or, without refresh, reloaded by init, which derives hadThisSingleItem from
    /// ownership and blocks spins. Any other reward restarts the same config from its stored level
    /// of 0.
    /// </summary>
    public void doBigWinOK()
    {
        if (m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].fromserver.Equals("Y"))
        {
            AldeniaManager.instance.aldeniaSDK.openOldRank("", "normal");
        }

        if (m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].ifsingle.Equals("Y"))
        {
            if (isUseRefresh)
            {
                RefreshRewardItem();

                HadThisItemLabel.SetActive(false);
                fivestarObj.SetActive(true);
                StartButtonObj.SetActive(true);
            }
            else
            {
                ChangeBigWheelState(BigWheelState.Wheelstart);
                hadThisSingleItem = true;
                init();

                HadThisItemLabel.SetActive(true);
                fivestarObj.SetActive(false);
                StartButtonObj.SetActive(false);
            }
        }
        else
        {
            ChangeBigWheelState(BigWheelState.Wheelstart);
            init();
        }
    }
}

/// <summary>
/// Inspector group for the reward display. The fields' objects are set through the inspector and
/// must be present before Show runs.
/// </summary>
[Serializable]
public class RewardInfo
{
	public Transform RewardItem;
	public UILabel RewardName;
	public UILabel NumLabel;

    public GameObject Effects;
}

/// <summary>
/// Cost display. RefreshCostInfo toggles its three parts to show a free spin, a price, or nothing.
/// </summary>
[Serializable]
public class CostInfo
{
    public UISprite daibi_sprite;
    public UILabel daibi_num;
    public UILabel FreeLabel;
}

/// <summary>
/// Shows the SDK user id that init writes into playerId.
/// </summary>
[Serializable]
public class PlayerInfo
{
    public GameObject PlayInfoObj;
    public UILabel playerId;
}

/// <summary>
/// Slot 1 always shows coins and slot 2 shows the current cost item.
/// </summary>
[Serializable]
public class TopInfo
{
	public DaiBiInfo daibiInfo_1;
	public DaiBiInfo daibiInfo_2;
}

/// <summary>
/// Refresh row. RefreshPage shows or hides it by isUseRefresh, and init writes RefreshCostNum into
/// refreshNum.
/// </summary>
[Serializable]
public class RefreshLine
{
    public GameObject RefreshLineObj;
    public UILabel refreshNum;
}
