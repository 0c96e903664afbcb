/*
 * Fills and runs the level-info popup. InitInfo loads a level's data record and then fills, in
 * order, the stamina cost, the level-type sprites, the group and stage numbers, three star-goal
 * rows, the normal and VIP reward icons, and the VIP button state. The clickType field records the
 * first Start or Back press, and HideTweenEnd reads it once the hide tween ends to tell LevelView
 * how to close. The VIP-card and suggested-equipment purchases share the isClick flag: a click
 * sets it and the buy callback clears it, and on success the callback refreshes the rewards or the
 * buttons. LevelInfoViewMissionLabItem is the per-row component that places each goal's number,
 * icon and unit sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInfoView : BaseTweenView
{
    /// <summary>
    /// Set by IsNoneClick on the first Start or Back press. While it differs from None, further
    /// presses do nothing, and HideTweenEnd branches on it.
    /// </summary>
    LevelInfoViewClickType clickType;
    /// <summary>
    /// Assigned in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static LevelInfoView instance;

    public int offx;
    public int tt;

    public UINum physicCostNum;           //使用体力
    /// <summary>
    /// Copied from the level record in ShowMissionLab and spent by OnClickStart, so ShowMissionLab
    /// must run before Start can succeed.
    /// </summary>
    private int physicNum;

    public GameObject[] missionLab;          //任务描述
    public UISprite guanKa;
    public UISprite guankaTiaojian;
    public UISprite guankaShoujiSprite;

    public UISprite cupNameSprite;
    public string[] cupSpriteName;

    public UINum guanKaNum;
    public UINum guanKaLevelNum;
    public GameObject rewardSprite;                //道具奖励item（新解锁）
    public GameObject vipRewardSprite;              //道具奖励item（vip）
    public Transform normolTrans;                 //道具奖励（常规）容器
    public Transform vipTrans;                   //道具奖励（vip）容器
    public float rewardNormolDistance;              //道具奖励（常规）排列间隔
    public float rewardVipDistance;                  //道具奖励（vip）排列间隔
    public UINum targetInfo;

    /// <summary>
    /// Assigned only in InitInfo and read by ShowMissionLab and CalcMissionLab, which would fail on
    /// null if InitInfo had not run first.
    /// </summary>
    private DataLevelVO levelInfo;
    List<PropsDateVO> rewards;

    public UIAtlas giftAtlas;
    public UIAtlas menuCommonAtlas;
    public UIAtlas headIconAtlas;

    /// <summary>
    /// Index into LevelStarTypeVO.spriteStarType of the last match found by CalcMissionLab. It
    /// keeps its old value when no match is found.
    /// </summary>
    int curSpriteTypeIndex;
    public GameObject missionSpritelab;
    public GameObject missionTxtLab;
    public Transform missionParent;
    public float scaleTimes;                //小关卡的缩放

    public Vector3 distanceTargetInfoPosition;
    public Vector3 collectTargetInfoPosition;
    public Vector3 timeTargetInfoPosition;
    public Vector3 rankTargetInfoPosition;

    //vip
    public UISprite vipSprite;
    public GameObject vipBtn;
    public UINum vipRewardNum;
    public GameObject vipNumObj;
    public UILabel buyVipLable;
    public UISprite vipButtonLableSprite;

    //slogan
    int suggestId;
    public int suggestType;
    int suggestPriceId;

    public UISprite suggestItemSprite;
    public UISprite suggestQuality;
    public UISprite suggestSprite;
    public UILabel EquipBuyButton;
    /// <summary>
    /// levelInfo is assigned before the display calls because ShowMissionLab reads the field rather
    /// than the id.
    /// </summary>
    public void InitInfo(int levelId)
    {
        levelInfo = DataCenter.GetDataLevel(levelId);
        levelInd = levelId;

        ShowTweenInvoke();
        //显示任务描述
        ShowMissionLab(levelId);
        //显示道具奖励
        showReward(levelId);
        //显示推进按钮
        ShowAdvance(levelId);

        RefreVipMessage();
        PushManager.StartPush(levelId, DataPushGameSite.关卡信息界面显示);
    }
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Level id kept for RefreshReward and OnClickStart, which take no argument.
    /// </summary>
    int levelInd=0;
    /// <summary>
    /// Number of stages per group, used by ShowMissionLab to split a level id into group and stage.
    /// </summary>
    public int separateLevelCount = 5;
    /// <summary>
    /// Every reward icon instantiated by showReward, so that RefreshReward can destroy them before
    /// rebuilding.
    /// </summary>
    List<GameObject> rewardObj = new List<GameObject>();
    public void showReward(int level)
    {
        // The full reward list for the level, which the loop below splits by each entry's vip flag
        // into two rows.
        rewards = PortMgr.portGame.LevelPropsDate_GetLevelProps(level, true, false);

        List<PropsDateVO> showRewardList = new List<PropsDateVO>();
        List<PropsDateVO> vipRewardList = new List<PropsDateVO>();

        //根据是否是vip进行过滤
        for (int i = 0; i < rewards.Count; i++)
        {
            if (!rewards[i].vip)
            {
                showRewardList.Add(rewards[i]);
            }
            else
            {
                vipRewardList.Add(rewards[i]);
            }
        }

        // The VIP count badge is shown only when at least one VIP reward exists, and then it shows
        // how many there are.
        if (vipRewardList.Count == 0)
        {
            vipNumObj.SetActive(false);
        }
        else
        {
            vipNumObj.SetActive(true);
            vipRewardNum.SetValue(vipRewardList.Count);
        }

        for (int i = 0; i < showRewardList.Count; i++)
        {
            PropsDateVO message = showRewardList[i];
            Item item = ItemManager.instance.GetItem(message.id);
            GameObject normalRewardItem = (GameObject)GameObject.Instantiate(rewardSprite, normolTrans.position + new Vector3(rewardNormolDistance * i, 0, 0), Quaternion.identity);
            normalRewardItem.transform.parent = normolTrans;
            normalRewardItem.name = "normalReward" + i;
            normalRewardItem.transform.localScale = Vector3.one;
            // The local position is set after parenting, so the final local x is the container's
            // position plus i times the spacing. For example, with a spacing of 80 the third icon
            // (i = 2) sits 160 further along.
            normalRewardItem.transform.localPosition = normolTrans.position + new Vector3(rewardNormolDistance * i, 0, 0);
            normalRewardItem.GetComponent<UISprite>().spriteName = message.spriteName;
            normalRewardItem.GetComponent<UISprite>().atlas = GetAtlas(message.atlasName);
            rewardObj.Add(normalRewardItem);
        }

        for (int i = 0; i < vipRewardList.Count; i++)
        {
            PropsDateVO message = vipRewardList[i];
            Item item = ItemManager.instance.GetItem(message.id);
            // VIP icons are laid out the same way as normal icons but use their own prefab,
            // container and spacing. Both kinds go into rewardObj.
            GameObject normalRewardItem = (GameObject)GameObject.Instantiate(vipRewardSprite, vipTrans.position + new Vector3(rewardVipDistance * i, 0, 0), Quaternion.identity);
            normalRewardItem.transform.parent = vipTrans;
            normalRewardItem.name = "vipReward" + i;
            normalRewardItem.transform.localScale = Vector3.one;
            normalRewardItem.transform.localPosition = vipTrans.position + new Vector3(rewardVipDistance * i, 0, 0);
            normalRewardItem.GetComponent<UISprite>().spriteName = message.spriteName;
            normalRewardItem.GetComponent<UISprite>().atlas = GetAtlas(message.atlasName);
            rewardObj.Add(normalRewardItem);
        }
    }
    /// <summary>
    /// Maps an atlas name from reward data to one of the three assigned atlases. Any other name
    /// returns null, leaving the sprite without an atlas.
    /// </summary>
    private UIAtlas GetAtlas(string _atlasName)
    {
        switch (_atlasName)
        {
            case "MenuCommon":
                return menuCommonAtlas;
            case "headIcon":
                return headIconAtlas;
            case "menuGiftAltas":
                return giftAtlas;
        }
        return null;
    }

    /// <summary>
    /// Called after a successful VIP purchase. It destroys every tracked icon and then rebuilds
    /// both rows for levelInd.
    /// </summary>
    private void RefreshReward()
    {
        //删除物体
        if (rewardObj != null)
        {
            foreach (GameObject item in rewardObj)
            {
                Destroy(item);
            }
        }
        showReward(levelInd);
        Debug.Log("refresh reward");
    }

    /// <summary>
    /// 返回按钮点击事件
    /// </summary>
    public void OnClickBrake()
    {
        // Returns early if Start or Back was already pressed, so one close path wins.
        if (IsNoneClick(LevelInfoViewClickType.Back))
        {
            return;
        }

        LevelView.instance.levelMaxParticle.SetActive(true);
        if (LevelView.instance.IsEndLevelHand())
            LevelView.instance.ShowHandDelay();
        HideTween(); 
    }


    /// <summary>
    /// Runs after the hide tween. Start makes LevelView close for starting, Back makes it close
    /// with None and show its top bar, and any other value only closes this popup.
    /// </summary>
    protected override void HideTweenEnd()
    {
        base.HideTweenEnd();
        switch (clickType)
        {
            case LevelInfoViewClickType.Start:
                {
                    LevelView.instance.CloseView(LevelViewClickType.Start);
                }
                break;
            case LevelInfoViewClickType.Back:
                {
                    LevelView.instance.CloseView(LevelViewClickType.None);
                    LevelView.instance.ShowTopBar();
                }
                break;
        }
        UIManager.CloseView("LevelInfoView");
    }

    /// <summary>
    /// 显示任务内容转换
    /// </summary>
    public void ShowMissionLab(int _num)
    {

        // 初始化消耗体力
        DataLevelVO dataLevel = this.levelInfo;
        // Stamina cost for the level, stored for OnClickStart and shown on the cost number.
        physicNum = dataLevel.physical;
        physicCostNum.SetValue(physicNum);

        GuanKaSprite(dataLevel.levelType);

        int guanKaNumValue;
        int guankaLevelNumValue;
        // Splits the level id into a group and a stage. For 12: 12 % 5 = 2, so the group is 12 / 5
        // + 1 = 3 and the stage is 2. For 10 the group is 10 / 5 = 2 and the stage is 5. The
        // multiple test is a literal 5, so the result matches the division only while
        // separateLevelCount is 5.
        if (_num % 5 == 0)
        {
            guankaLevelNumValue = _num / separateLevelCount;
            guanKaNumValue = 5;
        }
        else
        {
            guankaLevelNumValue = _num / separateLevelCount + 1;
            guanKaNumValue = _num % separateLevelCount;
        }

        guanKaNum.SetValue(guanKaNumValue);
        guanKaLevelNum.SetValue(guankaLevelNumValue);

        // The group number picks the cup sprite. Group 3 gives "Cup_Word3".
        SetCupName(guankaLevelNumValue, cupNameSprite);

        //显示任务内容
        _num = Mathf.Max(_num, 1);
        // Builds the rows for star indices 0, 1 and 2 under missionLab slots 0, 1 and 2. This
        // needs at least three slots and three star values. Only the first row swaps its ring1
        // child for ring0.
        GameObject mission0 = CalcMissionLab(_num, 0, 0);
        mission0.transform.FindChild("ring1").gameObject.SetActive(false);
        mission0.transform.FindChild("ring0").gameObject.SetActive(true);
        CalcMissionLab(_num, 1, 1);
        CalcMissionLab(_num, 2, 2);

    }

    public void SetCupName(int _levelNum, UISprite _sprite)
    {
        _sprite.spriteName = "Cup_Word" + _levelNum;
    }

    /// <summary>
    /// 通过任务Id获取任务内容
    /// </summary>
    public GameObject CalcMissionLab(int _num, int starNum, int position)
    {
        DataLevelVO level = levelInfo;


        bool isStarType = false;
        LevelStarType[] starTypeList = LevelStarTypeVO.instance.spriteStarType;
        for (int i = 0; i < starTypeList.Length; i++)
        {
            if (level.starType == starTypeList[i])
            {
                curSpriteTypeIndex = i;
                isStarType = true;
                break;
            }
        }

        // The goal value for this star. StarValue() must hold an entry at starNum.
        int curStarValue = level.StarValue()[starNum];

        // Only the first row updates the shared targetInfo number. Its position is chosen by
        // starType: time types, distance, rank, and any other type falls back to the collect
        // position.
        if (starNum==0)
        {
            targetInfo.SetValue(curStarValue);
            
            string tempString = ""+curStarValue;
            int lengthInt = tempString.Length;
            if (level.starType == LevelStarType.miao || level.starType == LevelStarType.fenMiao)
            {
                targetInfo.gameObject.transform.localPosition = timeTargetInfoPosition;
            }
            else if (level.starType == LevelStarType.mi)
            {
                targetInfo.gameObject.transform.localPosition = distanceTargetInfoPosition;
            }
            else if (level.starType == LevelStarType.ming)
            {
                targetInfo.gameObject.transform.localPosition = rankTargetInfoPosition;
            }
            else
            {
                targetInfo.gameObject.transform.localPosition = collectTargetInfoPosition;
            }
        }

        if (isStarType)
        {
            //显示
            GameObject tempLab = (GameObject)GameObject.Instantiate(missionSpritelab, missionLab[position].transform.position, Quaternion.identity);
            tempLab.transform.parent = missionLab[position].transform;
            tempLab.transform.localScale = Vector3.one;
            LevelInfoViewMissionLabItem missionItem = tempLab.GetComponent<LevelInfoViewMissionLabItem>();
            missionItem.txtLableTxt = level.starInfo;
            missionItem.spriteName = LevelStarTypeVO.instance.spriteTypeName[curSpriteTypeIndex];
            guankaShoujiSprite.spriteName=LevelStarTypeVO.instance.spriteTypeName[curSpriteTypeIndex];
            missionItem.numLableTxt = curStarValue;
            missionItem.type = level.starType;
            missionItem.ShowAll();
            return tempLab;
        }
        else
        {
            GameObject tempLab = (GameObject)GameObject.Instantiate(missionTxtLab, missionLab[position].transform.position, Quaternion.identity);
            tempLab.transform.parent = missionLab[position].transform;
            tempLab.transform.localScale = Vector3.one;
            // Wraps the value in NGUI colour markup so that only the number is coloured inside the
            // label text.
            string numString = "[07E4FE]" + curStarValue.ToString() + "[-]";
            LevelInfoViewMissionLabItem missionItem = tempLab.GetComponent<LevelInfoViewMissionLabItem>();
            // starInfo is used as a format string with the coloured value as {0}. A placeholder
            // beyond {0} would make string.Format throw.
            missionItem.txtLableTxt = string.Format(level.starInfo, numString);
            missionItem.numLableTxt = curStarValue;
            missionItem.type = level.starType;
            missionItem.ShowTxt();
            return tempLab;
        }
    }

    /// <summary>
    /// Sets the header and condition sprites for the level type. Only the collect type shows
    /// guankaShoujiSprite. Any other LevelType leaves all three sprites as they were.
    /// </summary>
    private void GuanKaSprite(LevelType _type)
    {
        switch (_type)
        {
            case LevelType.singleTime:

                guanKa.spriteName = "shijian";
                guankaTiaojian.spriteName = "shjiansaitiaojian";
                guankaShoujiSprite.gameObject.SetActive(false);

                break;
            case LevelType.collect:

                guanKa.spriteName = "shouji";
                guankaTiaojian.spriteName = "shoujisaitiaojian";
                guankaShoujiSprite.gameObject.SetActive(true);


                break;
            case LevelType.challenge:

                guanKa.spriteName = "jingsu";
                guankaTiaojian.spriteName = "jingsusaitiaojian";
                guankaShoujiSprite.gameObject.SetActive(false);

                break;
            case LevelType.energy:

                guanKa.spriteName = "nengliang";
                guankaTiaojian.spriteName = "nengliangsaitiaojian";
                guankaShoujiSprite.gameObject.SetActive(false);

                break;
        }
    }

    public void ShowTiLiRunOff(int count)
    {
    }

    /// <summary>
    /// Stamina is checked before the click latch. On failure the package view opens and the method
    /// returns without latching, so Start can be pressed again later.
    /// </summary>
    public void OnClickStart()
    {
        if (!PhysicalSystem.instance.UsePhysical(physicNum))
        {
            UIManager.OpenView(PhysicPackageView.PhysicalView, "LevelInfoView");
            PhysicPackageView.instance.Refresh(240, PushType.physicPush);
            return;
        }

        if (IsNoneClick(LevelInfoViewClickType.Start))
        {
            return;
        }
        // The level is registered with the game port and with BackBomUIInterface before the popup
        // closes.
        PortMgr.portGame.SetCurrLevel(LevelGameType.level, levelInd);
        BackBomUIInterface.instance.LevelId = levelInd;
        PortMgr.portSound.PlayGui(SndIdMenu.点击开始按钮);
        UIManager.CloseView("LevelInfoView");
        DataPushPlayTimesType playTimesType = DataPushPlayTimesType.普通关卡;
        // The level one past the count of item 1150 counts as the newest-progress level, and every
        // other level counts as a replayed one. For example, with a count of 7, level 8 is the
        // newest.
        if (levelInd == DataItemCenter.GetItemCount(1150) + 1)
        {
            playTimesType = DataPushPlayTimesType.最新进度关卡;
        }
        else
        {
            playTimesType = DataPushPlayTimesType.历史经典关卡;
        }
        // Each random flag is used once. It is cleared and then triggers one random selection of
        // role, snowboard or weapon.
        if (UILocalData.randomRole)
        {
            UILocalData.randomRole = false;
            PortMgr.portGame.SelectPlayer(true);
        }
        if (UILocalData.randomSnowboard)
        {
            UILocalData.randomSnowboard = false;
            PortMgr.portGame.SelectSnowboard(true);
        }
        if (UILocalData.randomWeapon)
        {
            UILocalData.randomWeapon = false;
            PortMgr.portGame.SelectWeapon(true);
        }
        PushManager.StartPush(levelInd, DataPushGameSite.关卡信息界面开始按钮, playTimesType);
    }

    /// <summary>
    /// Maps the item class from CheckItemFunc to a random select call. Class 0 triggers nothing.
    /// </summary>
    void CheckItem(int _itemId)
    {
        switch (CheckItemFunc(_itemId))
        {
            case 1:
                PortMgr.portGame.SelectPlayer(true);
                break;
            case 2:
                PortMgr.portGame.SelectSnowboard(true);
                break;
            case 3:
                PortMgr.portGame.SelectWeapon(true);
                break;
        }
    }

    //装备物品归类
    int suggestItemType=-1;
    /// <summary>
    /// Tags are tested in the order avatar, snowboard, weapon, and the first match wins. It also
    /// records the class in suggestItemType, which it leaves unchanged when it returns 0.
    /// </summary>
    int CheckItemFunc(int _itemId)
    {
        if (DataItemCenter.CheckItemTag(_itemId,"avatar"))
        {
            suggestItemType = 1;
            return 1;
        }
        else if (DataItemCenter.CheckItemTag(_itemId, "snowboard"))
        {
            suggestItemType = 2;
            return 2;
        }
        else if (DataItemCenter.CheckItemTag(_itemId, "weapon"))
        {
            suggestItemType =3;
            return 3;
        }
        return 0;

    }

    /// <summary>
    /// Returns true when a choice is already recorded. Otherwise it records the type and returns
    /// false, letting the caller go ahead.
    /// </summary>
    private bool IsNoneClick(LevelInfoViewClickType type)
    {
        if (this.clickType != LevelInfoViewClickType.None)
        {
            return true;
        }
        this.clickType = type;
        return false;
    }

    //显示新功能推进
    private void ShowAdvance(int ind)
    {
    }

    /// <summary>
    /// Guarded by isClick until BuyVipResult clears it. A purchase is attempted only while fewer
    /// than three VIP cards are held.
    /// </summary>
    public void OnGetVipClick()
    {
        if (isClick)
            return;
        isClick = true;
        Item item = ItemManager.instance.GetItem(ItemID.VIP卡);
        Debug.Log("vip count is "+item.Count);
        Debug.Log("vip level is " + item.Level);
        if (item.Count < 3)
        {
            DataPropBuyVO[] vos = DataCenter.GetPropBuyLevelList((int)ItemID.VIP卡);
            int _v = 0;
            // Finds the price for the next tier by matching count + 1. Holding 1 card looks for
            // the entry with count 2. If no entry matches, the price passed is 0.
            for (int i = 0; i < vos.Length; i++)
            {
                if (vos[i].count==item.Count+1)
                {
                    _v = vos[i].price;
                    break;
                }
            }

            SDKBuy.instance.ItemBuy((int)ItemID.VIP卡, 1, _v, BuyVipResult, PayPos.Level0_Shop);
        }
        else
        {
            UIManager.instance.ShowAlertTip("已享受特权，无需重复领取");
        }
    }

    /// <summary>
    /// Reads the card count after the purchase to decide which reward tier to grant. Count 1 grants
    /// the V1 gifts and count 2 the V2 gifts. Any other count, including 0 or above 3, grants the
    /// V3 gifts and sets the count to 3 along with stamina level 2.
    /// </summary>
    private void BuyVipResult(bool isSuccess)
    {
        isClick = false;
        int vipCount =DataItemCenter.GetItemCount((int)ItemID.VIP卡);
        if (isSuccess)
        {
            // The daily gift row is chosen by today's day of the month.
            DataDailyGiftVO dataDailyGiftVO = DataCenter.GetDailyGiftList(System.DateTime.Now.Day);
            string msg="恭喜你获得:";
            switch (vipCount)
            {
                case 1:
                    msg = ReceiveRewardFunc(msg, dataDailyGiftVO.everyDayGetItemV1);
                    DataItemCenter.SetItemCount((int)ItemID.VIP卡, 1);
                    break;
                case 2:
                    msg = ReceiveRewardFunc(msg, dataDailyGiftVO.everyDayGetItemV2);
                    DataItemCenter.SetItemCount((int)ItemID.VIP卡, 2);
                    break;
                default:
                    msg = ReceiveRewardFunc(msg, dataDailyGiftVO.everyDayGetItemV3);

                    DataItemCenter.SetItemCount((int)ItemID.VIP卡, 3);
                    DataItemCenter.SetItemLevel((int)ItemID.体力, 2);
                    msg += ("无限体力" + "\n");
                    break;
            }
            // LevelView may not exist here, so its lottery count is refreshed only when it does.
            if (LevelView.instance != null)
            {
                LevelView.instance.ShowLotteryCount();
            }
            UIManager.instance.ShowAlertTip(msg);
            RefreshReward();
            RefreVipMessage();
        }
    }

    /// <summary>
    /// For each gift entry, fragment items are first marked as new, then the count is added and a
    /// "name×count" line is appended to the message, which is returned.
    /// </summary>
    private string ReceiveRewardFunc(string _str, DataDailyGiftItem[] _everyDayGetItemV)
    {
        for (int i = 0; i < _everyDayGetItemV.Length; i++)
        {
            if (DataItemCenter.CheckItemTag(_everyDayGetItemV[i].itemId, "fragment"))
            {
                UILocalData.SetNewFragment(_everyDayGetItemV[i].itemId, _everyDayGetItemV[i].count);
            }

            DataItemCenter.AddItemCount(_everyDayGetItemV[i].itemId, _everyDayGetItemV[i].count);
            _str += (DataItemCenter.GetItem(_everyDayGetItemV[i].itemId).name + "×" + _everyDayGetItemV[i].count + "\n");
        }
        return _str;
    }


    /// <summary>
    /// Values 0 and 1 get their own sprite names, and every other value gets the third.
    /// RefreVipMessage passes the card count.
    /// </summary>
    public string GetVipSpriteName(int level)
    {
        switch (level)
        {
            case 0:
                return "GoldVipReward";
            case 1:
                return "WhiteGoldVipReward";
            default:
                return "DiamondVipReward";
        }
    }

    /// <summary>
    /// Updates the pay button and the label for the next tier, then chooses the VIP sprite by card
    /// count. The button is hidden at three or more cards, and nothing here shows it again.
    /// </summary>
    private void RefreVipMessage()
    {
        UILocalData.SetPayButton(ButtonType.享受特权, null, vipButtonLableSprite);
        UILocalData.SetButtonAdvanceTxt(buyVipLable, PaymentManager.instance.getChargeItem(11).money, "下一级VIP需要{0}元", true);
        int vipLevel = DataItemCenter.GetItem((int)ItemID.VIP卡).Level;   //vip0：金色 vip1：白金  vip2：砖石
        int vipCount = DataItemCenter.GetItem((int)ItemID.VIP卡).Count;
        vipSprite.spriteName = GetVipSpriteName(vipCount);
        if (vipCount >= 3)
        {
            vipBtn.SetActive(false);
        }
    }

    #region slogan
    /// <summary>
    /// A suggestType of 0 means the suggested item is already equipped, so the click is ignored. An
    /// owned item goes straight to BuyResult(true) without payment.
    /// </summary>
    public void OnSuggestClick()
    {
        if (suggestType==0)
        {
            return;
        }
        if (isClick)
            return;
        isClick = true;
        if (DataItemCenter.GetItem(suggestId).Count>0)
        {
            BuyResult(true);
        }
        else
        {
            // The price comes from the item's first level record, looked up by tag. Any item that
            // is neither avatar nor snowboard is treated as a weapon.
            int priceId;
            if (DataItemCenter.CheckItemTag(suggestId,"avatar"))
            {
                priceId = ((DataEquipLevelVO)DataCenter.GetDataRoleLevel(((DataEquipVO)DataCenter.GetDataRole(suggestId)).level1Id)).price;
            }
            else if (DataItemCenter.CheckItemTag(suggestId, "snowboard"))
            {
                priceId = ((DataEquipLevelVO)DataCenter.GetDataSnowboardLevel(((DataEquipVO)DataCenter.GetDataSnowboard(suggestId)).level1Id)).price;
            }
            else
            {
                priceId = ((DataEquipLevelVO)DataCenter.GetDataWeaponLevel(((DataEquipVO)DataCenter.GetDataWeapon(suggestId)).level1Id)).price;
            }

            this.suggestPriceId = priceId;
            SDKBuy.instance.ItemBuy(suggestId, 1, priceId, BuyResult, PayPos.Level0_Shop);

        }
    }

    /// <summary>
    /// Clears isClick whatever the outcome. On success it makes sure the item is owned, equips it
    /// by tag, saves it as the in-use choice, and switches the button to the equipped state.
    /// </summary>
    private void BuyResult(bool isSuccess)
    {
        isClick = false;
        if (isSuccess)
        {
            if (!(DataItemCenter.GetItemCount(suggestId) > 0))
            {
                DataItemCenter.SetItemCount(suggestId, 1);
            }
            if (DataItemCenter.CheckItemTag(suggestId, "snowboard"))
            {
                PortMgr.portGame.Change_SnowBoard_Model(suggestId);
                GameDataManager.setVal(G_DataType.使用滑板, suggestId);
            }
            else if (DataItemCenter.CheckItemTag(suggestId, "avatar"))
            {
                PortMgr.portGame.MenuChangePlayer(suggestId);
                GameDataManager.setVal(G_DataType.使用角色, suggestId);
            }
            else
            {
                PortMgr.portGame.ResetWeapon(suggestId);
                GameDataManager.setVal(G_DataType.使用武器, suggestId);
            }

            suggestType = 0;
            RefreshAfterSuggest();
        }
    }

    private void RefreshAfterSuggest()
    {
        UILocalData.SetButtonAdvanceTxt(EquipBuyButton, 0, "", false);
        suggestType = 0;
        suggestSprite.spriteName = "yizhuangbei";
    }

    /// <summary>
    /// Type 0 shows the equipped sprite. Any other type shows the recommend sprite, and shows a
    /// price label only when the item is not owned. Both paths set the quality frame.
    /// </summary>
    public void RefreshSuggestBtn(int type, int itemId)
    {
        suggestType = type;
        suggestId = itemId;

        Item tempItem = DataItemCenter.GetItem(itemId);

        if (type == 0)
        {
            suggestSprite.spriteName = "yizhuangbei";
            suggestItemSprite.spriteName = tempItem.spriteName;
            suggestQuality.spriteName = GetQualitySprite(tempItem.quality);
        }
        else
        {
            suggestSprite.spriteName = "tuijianshiyong";
            suggestItemSprite.spriteName = tempItem.spriteName;

            if (!(DataItemCenter.GetItemCount(tempItem.itemId) > 0))
            {
                CheckShowAdvanceLable(tempItem.itemId);

            }
            suggestQuality.spriteName = GetQualitySprite(tempItem.quality);
        }
    }

    /// <summary>
    /// Looks up the first-level price by tag. An item with none of the three tags leaves the label
    /// unchanged.
    /// </summary>
    void CheckShowAdvanceLable(int _itemId)
    {
        int priceId;
        if (DataItemCenter.CheckItemTag(_itemId, "avatar"))
        {
            priceId = ((DataEquipLevelVO)DataCenter.GetDataRoleLevel(((DataEquipVO)DataCenter.GetDataRole(_itemId)).level1Id)).price;
            CheckPayType(priceId);
        }
        else if (DataItemCenter.CheckItemTag(_itemId, "snowboard"))
        {
            priceId = ((DataEquipLevelVO)DataCenter.GetDataSnowboardLevel(((DataEquipVO)DataCenter.GetDataSnowboard(_itemId)).level1Id)).price;
            CheckPayType(priceId);
        }
        else if (DataItemCenter.CheckItemTag(_itemId, "weapon"))
        {
            priceId = ((DataEquipLevelVO)DataCenter.GetDataWeaponLevel(((DataEquipVO)DataCenter.GetDataWeapon(_itemId)).level1Id)).price;
            CheckPayType(priceId);
        }
    }

    /// <summary>
    /// Shows the first positive price in the order coin, diamond, fragment, money. For example,
    /// coin 0 and diamond 50 shows the diamond text with 50. If all prices are zero, the label is
    /// left unchanged.
    /// </summary>
    void CheckPayType(int _priceId)
    {
        PayConfigItem priceInMoney = PayConfigManager.getPayConfig(_priceId);
        if (priceInMoney.priceInCoin > 0)
            UILocalData.SetButtonAdvanceTxt(EquipBuyButton, priceInMoney.priceInCoin, "购买需要{0}金币", true);
        else if (priceInMoney.priceInDiamond > 0)
            UILocalData.SetButtonAdvanceTxt(EquipBuyButton, priceInMoney.priceInDiamond, "购买需要{0}钻石", true);
        else if (priceInMoney.priceInFragment > 0)
            UILocalData.SetButtonAdvanceTxt(EquipBuyButton, priceInMoney.priceInFragment, "购买需要{0}碎片", true);
        else if (priceInMoney.priceInMoney > 0)
            UILocalData.SetButtonAdvanceTxt(EquipBuyButton, priceInMoney.priceInMoney, "购买需要{0}元", true);
    }


    /// <summary>
    /// Each quality maps to the sprite one letter higher (E gives sj-D, up to A gives sj-S).
    /// Unknown values also give sj-S.
    /// </summary>
    string GetQualitySprite(int quality)
    {
        switch (quality)
        {
            case (int)DataQualityType.E:
                return "sj-D";
            case (int)DataQualityType.D:
                return "sj-C";
            case (int)DataQualityType.C:
                return "sj-B";
            case (int)DataQualityType.B:
                return "sj-A";
            case (int)DataQualityType.A:
                return "sj-S";
            default:
                return "sj-S";
        }
    }
    #endregion

    /// <summary>
    /// Routes the view's back action through OnClickBrake, so the same click latch applies.
    /// </summary>
    protected override void OnBack() {
        OnClickBrake();
    }

    /// <summary>
    /// Editor menu action that adds 10 to item 1150, the count OnClickStart uses to find the newest
    /// level.
    /// </summary>
    [ContextMenu("解锁10关")]
    public void AddLevel()
    {
        DataItemCenter.AddItemCount(1150, 10);
    }

    #region equip
    /// <summary>
    /// -1 means no equipment push has been handled yet. Once it is set, CheckEquipments ignores
    /// later calls.
    /// </summary>
    int equipId = -1;
    bool isClick = false;
    public void CheckEquipments(int _id, int _level)
    {
        // Acts on the first call only. If the item is missing or below the required level it
        // suggests the item, otherwise it hands on to the next push.
        if (equipId != -1) return;
        if (DataItemCenter.GetItemCount(_id) < 1 || DataItemCenter.GetItemLevel(_id) < _level)
        {
            equipId = _id;
            PushEquip(_id);
        }
        else
            PushManager.NextPush();
    }

    /// <summary>
    /// The local suggestType starts at 1 (recommend) and drops to 0 when the saved in-use item of
    /// the same class equals idVal. An id of class 0 always stays at 1.
    /// </summary>
    public void PushEquip(int idVal)
    {
        int type = CheckItemFunc(idVal);
        int suggestType = 1;
        switch (type)
        {
            case 1:
                if (GameDataManager.getVali(G_DataType.使用角色) == idVal)
                {
                    suggestType = 0;
                }
                break;
            case 2:
                if (GameDataManager.getVali(G_DataType.使用滑板) == idVal)
                {
                    suggestType = 0;
                }
                break;
            case 3:
                if (GameDataManager.getVali(G_DataType.使用武器) == idVal)
                {
                    suggestType = 0;
                }
                break;
        }

        // Uses equipId when it is positive, otherwise idVal.
        RefreshSuggestBtn(suggestType, equipId > 0 ? equipId : idVal);
    }
    #endregion
}



/// <summary>
/// CalcMissionLab fills the cached fields below, then calls ShowAll or ShowTxt to apply them to the
/// child widgets.
/// </summary>
public class LevelInfoViewMissionLabItem : MonoBehaviour
{
    public UILabel txtLable;//标签文字

    public UISprite itemSprite;
    public UILabel numLable;      //任务数量
    public UINum targetNum;//任务数量

    public UISprite utilSprite;
    //暂时缓存数据来源
    [HideInInspector]
    public string txtLableTxt;//任务内容
    [HideInInspector]
    public string spriteName;//icon
    [HideInInspector]
    public int numLableTxt;//数字
    public LevelStarType type; //当前类型
    /// <summary>
    /// 展现图标
    /// </summary>
    public void ShowAll()
    {
        //快速设置
        itemSprite.spriteName = spriteName;
        if (targetNum != null)
        {
            targetNum.SetValue(numLableTxt);
            string tempString = "" + numLableTxt;
            int lengthInt = tempString.Length;
            utilSprite.gameObject.transform.localPosition += new Vector3(10 * lengthInt / 2f, 0);
            itemSprite.gameObject.transform.localPosition += new Vector3(10 * lengthInt / 2f, 0);
        }
        else
        {
            Debug.Log("num is null");
        }
        //显示单位
        if (utilSprite != null)
        {
            utilSprite.spriteName = GetUtilSpriteName(type);
            utilSprite.MakePixelPerfect();
            // The ming unit needs extra room, so its sprite moves 30 left and the number 30 right.
            if (type == LevelStarType.ming)
            {
                //修改明的位置
                utilSprite.gameObject.transform.localPosition -= new Vector3(30, 0, 0);
                targetNum.gameObject.transform.localPosition += new Vector3(30, 0, 0);
            }
        }
    }
    /// <summary>
    /// Spreads the number and the unit apart by 12.5 per digit. A value of 45 has 2 digits, so the
    /// number moves 25 left and the unit moves 25 right.
    /// </summary>
    public void ShowTxt()
    {
        //快速设置
        txtLable.text = txtLableTxt;

        if (targetNum != null)
        {
            targetNum.SetValue(numLableTxt);
            string tempString = "" + numLableTxt;
            int lengthInt = tempString.Length;
            targetNum.gameObject.transform.localPosition -= new Vector3(25 * lengthInt / 2f, 0);
            utilSprite.gameObject.transform.localPosition += new Vector3(25 * lengthInt / 2f, 0);
        }
        else
        {
            Debug.Log("num is null");
        }
        //显示单位
        if (utilSprite != null)
        {
            utilSprite.spriteName = GetUtilSpriteName(type);
            utilSprite.MakePixelPerfect();
            if (type == LevelStarType.ming)
            {
                //修改明的位置
                utilSprite.gameObject.transform.localPosition -= new Vector3(30, 0, 0);
                targetNum.gameObject.transform.localPosition += new Vector3(30, 0, 0);
            }
        }
    }

    /// <summary>
    /// Types not listed log an error and return null, which leaves the unit sprite without a name.
    /// </summary>
    public string GetUtilSpriteName(LevelStarType type)
    {
        switch (type)
        {
            case LevelStarType.ming:
                return "levelInfo_ming";
            case LevelStarType.mi:
                return "levelInfo_mi";
            case LevelStarType.ge:
            case LevelStarType.zhang:
            case LevelStarType.limit:
            case LevelStarType.none:
            case LevelStarType.count:
                return "levelInfo_ge";
            case LevelStarType.miao:
            case LevelStarType.fenMiao:
                return "levelInfo_miao";
                
            default:
                Debug.LogError("tyoe is out of range  "+type);
                return null;
        }
    }
}
