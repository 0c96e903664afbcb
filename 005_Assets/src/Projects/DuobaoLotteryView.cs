/*
 * Runs a prize wheel screen with a normal spin and a ten-item super spin. Opening the view first
 * grants daily VIP free spins, then Refresh sets the free/paid sprite and badge counts derived
 * from the player's coin and diamond balances. A normal spin either spends a stored free spin or
 * starts an SDK purchase; a super spin always purchases. A successful result builds a reward list
 * from config strings, opens LotteryRewardView and hands it the list. Counters and the VIP grant
 * time live in PlayerPrefs, and the clickType lock stops overlapping spin clicks until a purchase
 * result arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LotteryView : BaseTweenView
{

    /// <summary>
    /// Name doubles as the view key passed to UIManager when opening or closing this view.
    /// </summary>
    public const string Name = "LotteryView";
    private const string freeSpriteName = "duobao_mianfei";
    private const string costSpriteName = "duobao_ptdb";
    public static LotteryView instance;
    /// <summary>
    /// Publishes this view as the static instance that LotteryRewardView calls back into; a later
    /// instance replaces it.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }



    /// <summary>
    /// Runs on every enable and, on the first show, before Start, so free spins granted here are
    /// already counted when Start calls Refresh.
    /// </summary>
    private void OnEnable()
    {
       
		VipLotteryToday ();
    }

	private void Start()
	{
		Refresh ();
	}

	protected override void OnBack() {
		OnClose();
    }
    /// <summary>
    /// "None" is the value OnClose checks to skip reopening a previous panel.
    /// </summary>
    public void SetFromPanel(string panelName)
    {
        fromPanel = panelName;
    }
    #region adxstick

    public UILabel normalPrice;
    public UILabel superPrice;

    public List<SuperLotteryConfig> superLotteryConfig;
    private List<ItemUI> rewardItem;

    public UISprite normalSprite;
    private string fromPanel;

    #region dis

    public UINum diamondCountNum;
    public GameObject diamondObj;

    public UINum coinCountNum;
    public GameObject coinCountObj;

    #endregion
    /// <summary>
    /// Badge counts use integer division: 5000 coins give 5000/2000 = 2 spins, plus 1 stored free
    /// spin shows 3; 300 diamonds give 300/140 = 2. Both badges are capped at 99.
    /// </summary>
    public void Refresh()
    {
        int distanceForCoin = (DataItemCenter.GetItemCount((int)ItemID.COIN) / 2000);
        if (vipLotteryCount > 0)
        { 
            normalSprite.spriteName = freeSpriteName;
        }
        else
        {
            normalSprite.spriteName = costSpriteName;
        }

        int distanceForDiamond = DataItemCenter.GetItemCount((int)ItemID.DIAMOND) / 140;

        if (distanceForDiamond > 0)
        {
            if (distanceForDiamond > 99) diamondCountNum.SetValue(99);
            else diamondCountNum.SetValue(distanceForDiamond);
        } 
        else
        {
            diamondObj.SetActive(false);
        }

        if (vipLotteryCount + distanceForCoin > 0)
        {
            coinCountObj.SetActive(true);
            if ((vipLotteryCount + distanceForCoin) > 99) { coinCountNum.SetValue(99); }
            else coinCountNum.SetValue(vipLotteryCount + distanceForCoin);
        } 
        else
        {
            coinCountObj.SetActive(false);
        }

        normalSprite.MakePixelPerfect();
    }

    public void OnNormalClick()
    {
        // A pending purchase holds the lock, so repeated taps return here until the result
        // callback clears it.
        if (IsNoneClick(LevelInfoViewClickType.Start))
        { 

            return;
        }
        // The free path spends one stored spin and reports success directly, without going through
        // the SDK.
        if (vipLotteryCount > 0)
        {//如果可以免费转转盘

            vipLotteryCount--;
            NormalLotteryBuyResult(true);
        }
        else
        {
            // The price comes from the entry whose count is 1; if none matches, 0 is passed to the
            // purchase.
            DataPropBuyVO[] cInf = DataCenter.GetPropBuyLevelList(PropBuyCellId.幸运转盘普通);
            int rmbPrice = 0;
            for (int i = 0; i < cInf.Length; i++)
            {
                if (cInf[i].count == 1)
                {
                    rmbPrice = cInf[i].price;
                    break;
                }
            }
            SDKBuy.instance.ItemBuy(PropBuyCellId.幸运转盘普通, 1, rmbPrice, new SDKBuyHandle(NormalLotteryBuyResult), PayPos.NormalLottery);

            // This badge refresh runs right after the purchase is started, not when its result
            // arrives.
            if (LevelView.instance != null)
                LevelView.instance.ShowLotteryCount();
        }

    }

    /// <summary>
    /// Shared by the free and paid normal paths; releasing the lock before checking the result lets
    /// a failed purchase be retried.
    /// </summary>
    private void NormalLotteryBuyResult(bool isSuccess) { 
        clickType = LevelInfoViewClickType.None;
        if (isSuccess) {
            rewardItem = GetNormalLotteryData();
            UIManager.OpenView(LotteryRewardView.Name, Name);
            LotteryRewardView.instance.Refresh(rewardItem);
        }
    }

    public void OnSuperClick()
    {
        if (IsNoneClick(LevelInfoViewClickType.Start))
        { 

            return;
        }
        {
            DataPropBuyVO[] cInf = DataCenter.GetPropBuyLevelList(PropBuyCellId.幸运转盘普通);
            int rmbPrice = 0;

            for (int i= 0; i < cInf.Length; i++)
            {
                // Same lookup as the normal spin, but for the entry whose count is 10.
                if (cInf[i].count == 10)
                {
                    rmbPrice = cInf[i].price;
                    break;
                }
            }
            SDKBuy.instance.ItemBuy(PropBuyCellId.幸运转盘普通, 10, rmbPrice, new SDKBuyHandle(SuperLotteryBuyResult), PayPos.NormalLottery);

            if (LevelView.instance != null)
                LevelView.instance.ShowLotteryCount();
        }
        

    }
    private void SuperLotteryBuyResult(bool isSuccess)
    {
        clickType = LevelInfoViewClickType.None;
        if (isSuccess)
        {

            rewardItem = GetSuperLotteryData();

            UIManager.OpenView(LotteryRewardView.Name, Name);

            LotteryRewardView.instance.Refresh(rewardItem);
        }

    }

    /// <summary>
    /// Picks one item per spin: the stored index selects an element of the list parsed from config
    /// entry 5, and the counter cycles 0 to 9. The value read before the update is used, so
    /// successive spins take elements 0, 1, ... 9, then 0 again.
    /// </summary>
    public List<ItemUI> GetNormalLotteryData()
    {
        int index = PlayerPrefs.GetInt("NormalLotteryIndex", 0);
        if (index >= 9)
        {
            PlayerPrefs.SetInt("NormalLotteryIndex", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NormalLotteryIndex", index + 1);
        }

        List<ItemUI> normalRewardItem1 =  new List<ItemUI>();
        // The parsed list needs at least ten entries to cover indexes up to 9.
        normalRewardItem1 = GetDataByIndex(5);

        var normalRewardItem = new List<ItemUI>();
        normalRewardItem.Add(normalRewardItem1[index]);
        return normalRewardItem;
    }

    /// <summary>
    /// Cycles config entries 0 to 4 the same way under its own key, and returns that entry's whole
    /// list in shuffled order.
    /// </summary>
    public List<ItemUI> GetSuperLotteryData()
    {
        int index = PlayerPrefs.GetInt("LotteryIndex",0);
        if (index >= 4)
        {
            PlayerPrefs.SetInt("LotteryIndex", 0);
        }
        else
        {
            PlayerPrefs.SetInt("LotteryIndex", index + 1);
        }
        List<ItemUI> superRewardItem = new List<ItemUI>();
        superRewardItem = GetDataByIndex(index);

        return MakeListIndexChaos(superRewardItem) ;
    }
    /// <summary>
    /// Parses one config entry: items are comma-separated, and each is split on '_' into an int, a
    /// min and max for the random amount, an item name and an atlas name; fields after the fifth
    /// are ignored.
    /// </summary>
    public List<ItemUI> GetDataByIndex(int index)
    {
                string s_dat =BackBomUIInterface.instance.lotterySuperConfig[index].Content;
                string[] infs = s_dat.Split(',');//1000002_4_8_icon_jinbi_FriendAtlas
                // A wrong count is only logged; parsing continues over whatever items exist.
                // int.Parse throws on a non-numeric field.
                if (infs.Length != 10)
                {
                    Debug.LogError("infs.Length is wrong is "+infs.Length);
                }

                List<ItemUI> superRewardItem = new List<ItemUI>();
        
                for (int i = 0; i < infs.Length; i++)
                {
                    string tempS = infs[i];
                    string[] inf = tempS.Split('_');
                    int iTemp = int.Parse(inf[0]);
                    int iS = int.Parse(inf[1]);
                    int iE = int.Parse(inf[2]);
                    string itemName = inf[3];
                    string atlasName = inf[4];
                    // Unity's integer Random.Range excludes the upper bound, so bounds 3 and 6
                    // give 3, 4 or 5, and equal bounds give that value.
                    superRewardItem.Add(new ItemUI(iTemp, UnityEngine.Random.Range(iS, iE), itemName, atlasName));
                }
            
        
        return superRewardItem;
    }


    /// <summary>
    /// Performs Count random swaps in place on the list it is given and returns that same list; a
    /// swap can pick one index twice and leave it unchanged.
    /// </summary>
    public List<ItemUI> MakeListIndexChaos(List<ItemUI> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            int pai = UnityEngine.Random.Range(0, items.Count);
            int pai1 = UnityEngine.Random.Range(0, items.Count);
            ItemUI item = items[pai];
            ItemUI item1 = items[pai1];
            items[pai] = item1;
            items[pai1] = item;

        }
        return items;
    }

    /// <summary>
    /// The lock claimed here is not released, since the view closes.
    /// </summary>
    public void OnClose() {
        if (IsNoneClick(LevelInfoViewClickType.Start))
        { 

            return;
        }
        {
            if (LevelView.instance != null) {
                LevelView.instance.clickType = LevelViewClickType.None;
            }
            UIManager.CloseView(Name);
            // Reopens the panel that opened this view unless fromPanel is "None".
            if(fromPanel != "None") UIManager.OpenView(fromPanel, Name);


            // Refreshes the lottery badge on the menu if it is open, otherwise on the level map.
            if (MenuView.instance != null)
            {
                MenuView.instance.ShowLotteryCount();
            }
            else if (LevelView.instance != null)
            {
                LevelView.instance.ShowLotteryCount();
            }
        }
        
    }
    #endregion

    #region vip转盘
    const string vipLastLevelKey = "last_vip_level";
    const string LastChangeTimeKey = "LastGetVipLotteryTime";
    public const string vipLotteryCointkey = "can_vip_lottery_today";

    private DateTime nowTime;
    /// <summary>
    /// Free spins are stored as a string in PlayerPrefs and parsed on every read, defaulting to 0;
    /// each get and set writes a log line.
    /// </summary>
    int vipLotteryCount
    {
        get
        {
            string kk = PlayerPrefs.GetString(vipLotteryCointkey, "" + 0);
            Debug.Log("get free count " + int.Parse(kk));
            return int.Parse(kk);
        }
        set
        {
            Debug.Log("set free count " + value);
            PlayerPrefs.SetString(vipLotteryCointkey, "" + value);
        }
    }
    int lastVipLevel
    { 
        get {
            string kk = PlayerPrefs.GetString(vipLastLevelKey, "" + 0);
            return int.Parse(kk);
        }
        set { 
            PlayerPrefs.SetString(vipLastLevelKey, "" + value);
        }
    }
    /// <summary>
    /// Stored as DateTime ticks. With nothing stored it returns nowTime, truncated to whole
    /// seconds, minus two days, so the first daily check counts as more than a day old.
    /// </summary>
    DateTime LastVipLotteryTime
    {
        get {
            string kk = PlayerPrefs.GetString(LastChangeTimeKey, "");
            if (kk != "")
            {
                return new DateTime(Int64.Parse(kk));
            }
            else
            {
                return new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, nowTime.Minute, nowTime.Second).AddDays(-2);
            }
        }
        set { 
            PlayerPrefs.SetString(LastChangeTimeKey, value.Ticks.ToString());
		}
	}

	/// <summary>
	/// Lock shared by the spin and close handlers.
	/// </summary>
	private LevelInfoViewClickType clickType = LevelInfoViewClickType.None;

	/// <summary>
	/// Returns true when a click is already in progress; otherwise claims the lock with the given
	/// type and returns false.
	/// </summary>
	bool IsNoneClick(LevelInfoViewClickType type){ 
		if (clickType != LevelInfoViewClickType.None){ 
			return true;
		}else{ 
			clickType = type;
			return false;
		}
	}

	/// <summary>
	/// 获取今天vip免费效果
	/// </summary>
	/// <returns><c>true</c>, if lottery today with item was vipped, <c>false</c> otherwise.</returns>
	public bool VipLotteryToday()
	{
		// Grants free spins when the VIP level item is at least 1 and either the level rose above
		// the stored one or a day has passed since the last grant; returns true when it granted. A
		// grant replaces the stored count rather than adding to it.
		Item item = ItemManager.instance.GetItem(ItemID.VIP_LEVEL);

		if (item.Count >= 1)
        {
            if (item.Count > lastVipLevel)
            {
                lastVipLevel = item.Count;
                vipLotteryCount = GetVipLotteryCount();
                LastVipLotteryTime = DateTime.Now;
                return true;
            }else
            {

                nowTime = DateTime.Now;
                // Example: last grant on the 10th at 08:00, now the 11th at 20:00 gives 129600 s,
                // over 86400, so spins refill; last grant the 10th at 23:00, now the 11th at 09:00
                // gives 36000 s and a day gap of 1, so nothing is granted.
                int in_cha = (int)(nowTime - LastVipLotteryTime).TotalSeconds;
                int day = nowTime.Day - LastVipLotteryTime.Day;
                if (in_cha > 86400 || day>1)
                {
                    lastVipLevel = item.Count;
                    vipLotteryCount = GetVipLotteryCount();
                    LastVipLotteryTime = nowTime;
                    return true;
                }
                else { return false; }
            }
            
		} else {
			return false;
		}
	}

    /// <summary>
    /// Spins per grant equal the VIP level capped at 3: level 2 gives 2, level 5 gives 3.
    /// </summary>
    private int GetVipLotteryCount()
    {
        int count = DataItemCenter.GetItemCount((int)ItemID.VIP_LEVEL);
        if (count < 3)
        {
            return count;
        }
        return 3;
    }
    #endregion
}
/// <summary>
/// Serializable so Unity can edit lists of it, such as superLotteryConfig, in the inspector.
/// </summary>
[System.Serializable]
public class SuperLotteryConfig
{
    public int id;
    public string Content;
}
