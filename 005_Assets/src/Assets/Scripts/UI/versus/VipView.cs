/*
 * Shows the player's VIP tier, its daily gift card and price text, and buys the next tier. The
 * tier is the VIP item count: 0 and 1 select the first two gift lists, and any higher count
 * selects the third; at tier 3 the buy button is disabled. A purchase is guarded by isClick. On
 * success the matching gift items are granted and listed in an alert, a new gift card slides in
 * over the old one, and init refreshes the display. Closing plays the hide tween, and the view
 * closes itself by name once that tween ends.
 */
using System;
using UnityEngine;
public class VipView : BaseTweenView
{
    public static VipView instance;
    public UISprite m_VIP;
    public UIButton m_button;
    public UISprite m_buttonLabel;

    /// <summary>
    /// Gift lists for today's day of the month, loaded in Start before init reads them.
    /// </summary>
    public DataDailyGiftVO daliyGift;
    public string[] v1Text;
    public string[] v2Text;
    public string[] v3Text;

    public UILabel buyDscLable;
    public UIAtlas menuCommonAtlas;
    public UIAtlas headIconAtlas;
    public UIAtlas giftAtlas;

    public TweenPosition headTwp; 

    protected override void OnBack()
    {
        OnClickClose();
    }

    void Awake()
    {
        instance = this;
    }
    public Transform initTrans;
    public VipViewItem viewItemObj;

    private void init()
    {
        switch (DataItemCenter.GetItemCount(Commodity.VIP))
        {
            case 0:
                m_VIP.spriteName = "vip-huang-jin";
                viewItemObj.SetCurInfo(daliyGift.everyDayGetItemV1, v1Text);
                // Every tier shows the price of charge item 11 in the description.
                UILocalData.SetButtonAdvanceTxt(buyDscLable, PaymentManager.instance.getChargeItem(11).money, "下一级VIP需要{0}元", true); 
               
                break;
            case 1:
                m_VIP.spriteName = "baijin";
                viewItemObj.SetCurInfo(daliyGift.everyDayGetItemV2, v2Text);
                UILocalData.SetButtonAdvanceTxt(buyDscLable, PaymentManager.instance.getChargeItem(11).money, "下一级VIP需要{0}元", true);

                break;
            default:
                m_VIP.spriteName = "vip-zuan-shi";
                viewItemObj.SetCurInfo(daliyGift.everyDayGetItemV3, v3Text);
                UILocalData.SetButtonAdvanceTxt(buyDscLable, PaymentManager.instance.getChargeItem(11).money, "下一级VIP需要{0}元" ,true);
               
                break;

        }
        UILocalData.SetPayButton(ButtonType.享受特权, null, m_buttonLabel);
        // At tier 3 this overrides the text set above: the description is cleared, the button
        // shows the claimed label, and it stops responding.
        if (DataItemCenter.GetItemCount(Commodity.VIP) == 3)
        {
            UILocalData.SetButtonAdvanceTxt(buyDscLable, 0, "",false); 
            UILocalData.SetPayButton(ButtonType.已领取, null, m_buttonLabel);
            m_button.enabled = false;
        }

    }

    // Use this for initialization
    void Start()
    {
        ShowTweenInvoke();
        // DateTime.Now.Day runs from 1 to 31, so the gift set changes daily and repeats each
        // month.
        daliyGift = DataCenter.GetDailyGiftList(DateTime.Now.Day);
        init();
    }



    protected override void ShowTweenEnd()
    {
        base.ShowTweenEnd();
    }

    protected override void HideTweenEnd()
    {
		base.HideTweenEnd();
		if(LevelView.instance != null){
			LevelView.instance.clickType = LevelViewClickType.None;
		}
        // CloseView matches by name, so this string must equal the prefab name used to open the
        // view.
        UIManager.CloseView("VipView");
    }


    public void OnClickClose()
    {
        HideTween();
        // Opens MenuView only when DailyLogin.isReceive() returns false.
        if (!DailyLogin.isReceive())
        {
            UIManager.OpenView("MenuView", "None");
        }
    }

    public int getTime()
    {
        return 0;
    }


    public void setTime(int x)
    {
    }


    /// <summary>
    /// 获取VIPid
    /// </summary>
    /// <returns></returns>
    public int getVIPPriceID(int x)
    {
        DataPropBuyVO[] buyList = DataCenter.GetPropBuyLevelList(Commodity.VIP);
        int priceId= 0 ;
        // Searches the VIP price list linearly for the entry whose count equals x and returns its
        // price, or 0 when none matches. For example, x = 2 finds the entry with count 2, not the
        // entry at index 2.
        for (int i = 0; i < buyList.Length; i++)
        {
            if (buyList[i].count == x)
            {
                priceId = buyList[i].price; 
                break;
            }
        }
        return priceId;
    }


    public void chargeForVIP()
    {
        // Blocks repeat purchases. isClick is cleared on failure in OnBuy0, and on success only
        // through ResetButton.
        if (isClick) return;
        isClick = true;
        int vipLevel = DataItemCenter.GetItemCount(Commodity.VIP);
        int star = DataItemCenter.GetItemCount(240);
        // Tier 0 buys at the price for count 1, tier 1 at the price for count 2, and any higher
        // tier at the price for count 3.
        switch (vipLevel)
        {
            case 0:
                SDKBuy.instance.ItemBuy(Commodity.VIP, 1, getVIPPriceID(1), OnBuy0, PayPos.VIP);
                break;
            case 1:
                SDKBuy.instance.ItemBuy(Commodity.VIP, 1, getVIPPriceID(2), OnBuy0, PayPos.VIP);
              
                break;
            default:
                SDKBuy.instance.ItemBuy(Commodity.VIP, 1, getVIPPriceID(3), OnBuy0, PayPos.VIP);
                break; 
        }

      
    }


    public void OnBuy0(bool isSueccees)
    {
        if (isSueccees)
        {
            // Swaps the card first, because GenarateViewItem repoints viewItemObj and init below
            // must fill the new card.
            GenarateViewItem();
            int vipLevel = DataItemCenter.GetItemCount(Commodity.VIP);
            Debug.Log("vip count is" + vipLevel);
            int star = DataItemCenter.GetItemCount(240);
            string _str = "恭喜你获得:";
            // The tier read after the purchase picks the gift list: 1 grants the V1 gifts, 2 the
            // V2 gifts, and anything else the V3 gifts plus item 240 at level 2 and the hide
            // tween.
            switch (vipLevel)
            {
                case 1:
                    _str = ReceiveRewardFunc(_str, daliyGift.everyDayGetItemV1);
                    DataItemCenter.SetItemCount(Commodity.VIP, 1);
                    break;
                case 2:
                    _str = ReceiveRewardFunc(_str, daliyGift.everyDayGetItemV2);
                    DataItemCenter.SetItemCount(Commodity.VIP, 2); 
                    break;
                default:
                    _str = ReceiveRewardFunc(_str, daliyGift.everyDayGetItemV3);
                    DataItemCenter.SetItemCount(Commodity.VIP, 3);
                    DataItemCenter.SetItemLevel(240, 2); 
                    _str += "无限体力\n"; 
                    HideTween();
                    break;

            }
            if (LevelView.instance != null)
            {
                LevelView.instance.ShowLotteryCount();
            }

            // The alert text starts with the congratulations header and gains one name×count line
            // per gift.
            UIManager.instance.ShowAlertTip(_str);

            // Redraws for the new tier, which at tier 3 disables the button.
            init();
        }
        else
        {
            isClick =  false;
        }
    }


    private string ReceiveRewardFunc(string _str, DataDailyGiftItem[] _everyDayGetItemV)
    {
        for (int i = 0; i < _everyDayGetItemV.Length; i++)
        {

            // Fragment items are also reported to UILocalData before their count is added.
            if (DataItemCenter.CheckItemTag(_everyDayGetItemV[i].itemId, "fragment"))
            {
                UILocalData.SetNewFragment(_everyDayGetItemV[i].itemId, _everyDayGetItemV[i].count);
            }
            DataItemCenter.AddItemCount(_everyDayGetItemV[i].itemId, _everyDayGetItemV[i].count);
            // For example, an item with count 5 appends "Name×5" plus a newline.
            _str = _str + DataItemCenter.GetItem(_everyDayGetItemV[i].itemId).name + "×" + _everyDayGetItemV[i].count + "\n";
        }
        return _str;
    }


    private void slideWord(string daimond, string coin, string phsical)
    {
        string str = "恭喜你获得VIP礼包\n" + daimond + "\n" + coin + "\n" + phsical;
        UIManager.instance.ShowAlertTip(str);
    }

    //更新礼包物品
    public void GetItemSpriteName(UISprite _uiSprite,string _spriteName,string _atlasName) {
        ShowIcon(_uiSprite, _spriteName, _atlasName);
    }


    private void ShowIcon(UISprite itemSprite, string _spriteName, string _atlasName)
    {
        ShowIconFunc(itemSprite, GetAtlas(_atlasName), _spriteName);
    }

    private void ShowIconFunc(UISprite itemSprite, UIAtlas itemAtlas, string itemSpriteName)
    {
        // The atlas is set before the name so the sprite is looked up in the new atlas.
        itemSprite.atlas = itemAtlas;
        itemSprite.spriteName = itemSpriteName;
    }


    public UIAtlas GetAtlas(string _atlasName) {
        // Returns null for any unknown atlas name, which leaves the caller's sprite without an
        // atlas.
        switch(_atlasName){
            case "MenuCommon": return menuCommonAtlas;
            case "headIcon":return headIconAtlas;
            case "menuGiftAltas":return giftAtlas;
            default :return null;
        }
    }

    bool isClick = false;
    public void ResetButton()
    {
        isClick = false;
    }

    public void SetCurHeadOfVip()
    {
        headTwp.ResetToBeginning();
        headTwp.PlayForward();
    }

   private void GenarateViewItem(){
        // The clone starts at initTrans and shares the old card's parent. It is rescaled to one
        // because reparenting keeps world scale.
        GameObject _obj = (GameObject)Instantiate(viewItemObj.gameObject, initTrans.position, Quaternion.identity);
        _obj.transform.parent = viewItemObj.transform.parent;
        _obj.transform.localScale = Vector3.one;
        // The old card slides out and is marked for destruction; the new card slides in and
        // replaces the reference.
        viewItemObj.GetStartToRemove(); 
        _obj.GetComponent<VipViewItem>().GetStartToShow();
        viewItemObj = _obj.GetComponent<VipViewItem>();
    }
}
