/*
 * Shows a gift pack for one of three in-game shortages (oil, speed or time), runs its purchase,
 * and hands control back to the view that opened it. A caller such as OilView.UseOil opens the
 * view and calls InitDataSprite, which loads the gift record, picks the price text, sets the
 * title, lays out item icons and sets the button label, in that order. One test decides between
 * the free and paid variant for the title, the price text and the purchase id: the "freeGift"
 * first-buy flag is still 0 and free payment is not skipped. OnClickSure and OnClickReturn share
 * the isButtonCanPress latch. The purchase callbacks grant the items, set the first-buy flag and
 * resume the view that opened this one.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using HuaXue.UI;
using HuaXueCommon;
using JoymentSDK;
using JoymentSDK.Common.Platform;
using UnityEngine;

/// <summary>
/// Selects the branch taken by OnClickSure, OnClickReturn and CheckTitleSprite; NONE matches no
/// purchase or return branch and leaves the title unchanged.
/// </summary>
public enum GiftType
{
    NONE,
    OIL,
    SPEED,
    TIME
}

public class GiftView : BaseTweenView
{

    /// <summary>
    /// Assigned in Awake; OilView.UseOil calls InitDataSprite through it directly after opening the
    /// view.
    /// </summary>
    public static GiftView instance;

    public Transform self;


    /// <summary>
    /// Icon slots, one per gift entry by index; entries beyond this array's length are not shown.
    /// </summary>
    public Transform[] giftTrans;

    /// <summary>
    /// Template whose giftSelf object is cloned once for each shown gift entry.
    /// </summary>
    public GiftViewItem giftItem;

    public Transform modelTrans;

    public UILabel priceLable;

    public UISprite titleSprite;

    public UISprite buttonLableSprite;

    List<GiftViewItem> giftItemList = new List<GiftViewItem>();

    public GiftType giftType = GiftType.NONE;



    /// <summary>
    /// CheckTitleSprite picks the free title while the first-buy offer applies and the per-type
    /// title otherwise. All four default to the same name, so only values set in the Inspector make
    /// them differ.
    /// </summary>
    public string freeGiftSpriteTitleName = "chaozhilibao";
    public string oilGiftSpriteTitleName = "chaozhilibao";
    public string timeGiftSpriteTitleName = "chaozhilibao";
    public string speedGiftSpriteTitleName = "chaozhilibao";


    /// <summary>
    /// Null until SetData runs; ShowPanelSprite, SetPriceTxt (through GetData) and AddItem all read
    /// it.
    /// </summary>
    DataGiftVO giftVO = null;
    private string priceTxt;

    /// <summary>
    /// Blocks repeat clicks. The first OnClickSure or OnClickReturn sets it false, and it is set
    /// true again only at the end of a purchase callback, whether the purchase succeeded or not.
    /// </summary>
    private bool isButtonCanPress = true;

    public UILabel buyLable;
    void Awake()
    {
        instance = this;
    }

    public void ShowPanelSprite()
    {

        // Each entry gets a cloned icon under the slot with the same index; with 3 slots and 5
        // entries, entry 3 reaches the break and entries 3 and 4 are dropped.
        for (int i = 0; i < giftVO.getGiftItem.Length; i++)
        {
            if (i < giftTrans.Length)
            {

                GameObject itemGameObj = Instantiate(giftItem.giftSelf) as GameObject;
                itemGameObj.transform.parent = giftTrans[i];
                // Scale and position are reset after parenting, so the clone sits at the slot's
                // origin at unit scale whatever the template's own transform is.
                itemGameObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                itemGameObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                GiftViewItem giftItemIns = itemGameObj.GetComponent<GiftViewItem>();
                giftItemIns.SetGiftItem(GetItemSpriteName(giftVO.getGiftItem[i].itemId), giftVO.getGiftItem[i].count);

            }
            else
            {
                break;
            }
        }



        // priceTxt is already set here because InitDataSprite calls SetPriceTxt before this
        // method.
        priceLable.text = (GetPriceTxt());
    }

    /// <summary>
    /// Reads sprite names held on the oil, time and game views, so the instance of the view behind
    /// a matched id must exist; any id not listed yields an empty string.
    /// </summary>
    public string GetItemSpriteName(int _itemId)
    {
        switch (_itemId)
        {
            case 820:
                return OilView.instance.greenOilSpriteName;

            case 821:
                return OilView.instance.blueOilSpriteName;

            case 822:
                return OilView.instance.redOilSpriteName;

            case 808:
                return TimeView.instance.timeSpriteName;

            case 809:
                return TimeView.instance.time1SpriteName;

            case 810:
                return TimeView.instance.time2SpriteName;

            case 811:
                return GameView.instance.speedItemSpriteName;


        }
        return "";
    }

    public void SetTitleSprite(string _spriteName)
    {
        titleSprite.spriteName = _spriteName;

    }

    void ChangeGetButtonLableSprite()
    {
        UILocalData.SetPayButton(ButtonType.立即领取, null, buttonLableSprite);
    }

    /// <summary>
    /// Order matters: SetData must run before SetPriceTxt and ShowPanelSprite, which read giftVO,
    /// and giftType must be set before CheckTitleSprite switches on it.
    /// </summary>
    public void InitDataSprite(int _giftId,GiftType _giftType)
    {

        SetData(_giftId);

        SetPriceTxt();

        giftType = _giftType;

        CheckTitleSprite();

        ShowPanelSprite();

        ChangeGetButtonLableSprite();

    }

    public void CheckTitleSprite()
    {
        switch (giftType)
        {
            case GiftType.NONE:
                break;
            case GiftType.OIL:
                // The three cases differ only in the paid title; while the first-buy offer
                // applies, all three show the free title.
                if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0 && UILocalData.SkipGiftFreePayment() == false)
                    SetTitleSprite(freeGiftSpriteTitleName);
                else
                    SetTitleSprite(oilGiftSpriteTitleName);
                break;
            case GiftType.SPEED:
                if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0 && UILocalData.SkipGiftFreePayment() == false)
                    SetTitleSprite(freeGiftSpriteTitleName);
                else
                    SetTitleSprite(speedGiftSpriteTitleName);
                break;
            case GiftType.TIME:
                if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0 && UILocalData.SkipGiftFreePayment() == false)
                    SetTitleSprite(freeGiftSpriteTitleName);
                else
                    SetTitleSprite(timeGiftSpriteTitleName);
                break;
        }
    }






    void SetData(int _id) {
        giftVO = DataCenter.GetGiftList(_id);
    }

    public DataGiftVO GetData()
    {
        return giftVO;
    }

    void SetPriceTxt()
    {
        // Free variant: priceTxtFree, with the button text built from charge item 26's amount.
        // Otherwise priceTxt, with charge item 29's amount.
        if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0 && UILocalData.SkipGiftFreePayment() ==false)
        {

            priceTxt = GetData().priceTxtFree;
            UILocalData.SetButtonAdvanceTxt(buyLable, PaymentManager.instance.getChargeItem(26).money,
                "购买当前礼包需要{0}元",true);



        }
        else
        {

            UILocalData.SetButtonAdvanceTxt(buyLable, PaymentManager.instance.getChargeItem(29).money,
                "购买当前礼包需要{0}元",true);
            priceTxt = GetData().priceTxt;
        }
    }

    string GetPriceTxt()
    {

        string str = priceTxt;

        return str;
    }

    /// <summary>
    /// Starts the purchase for the current type; the latch stays closed until the matching OnCall
    /// callback finishes.
    /// </summary>
    public void OnClickSure()
    {
        if (isButtonCanPress == false)
            return;
        isButtonCanPress = false;

        switch (giftType)
        {
            case GiftType.OIL:

                BuyOil();

                break;

            case GiftType.SPEED:

                BuySpeed();

                break;

            case GiftType.TIME:

                BuyTime();

                break;

        }

    }

    /// <summary>
    /// Declines the gift: resumes the opening view without granting anything, then closes this
    /// view.
    /// </summary>
    public void OnClickReturn()
    {
        if (isButtonCanPress == false)
            return;
        isButtonCanPress = false;

        switch (giftType)
        {
            case GiftType.OIL:

                OilReturn();
                break;

            case GiftType.SPEED:

                SpeedReturn();

                break;

            case GiftType.TIME:

                TimeReturn();

                break;

        }
        UIManager.CloseView("GiftView");
    }

    /// <summary>
    /// Grants every gift entry, registering fragment-tagged items as new fragments before adding
    /// them, and builds one alert. For example, two entries give the header line plus two
    /// "name×count" lines.
    /// </summary>
    public void AddItem()
    {
        string int2String = "恭喜你获得:\n";
        for (int i = 0; i < giftVO.getGiftItem.Length; i++)
        {
            if (DataItemCenter.CheckItemTag(giftVO.getGiftItem[i].itemId, "fragment"))
            {
                UILocalData.SetNewFragment(giftVO.getGiftItem[i].itemId, giftVO.getGiftItem[i].count);
            }

            DataItemCenter.AddItemCount(giftVO.getGiftItem[i].itemId, giftVO.getGiftItem[i].count);

             int2String +=
                DataItemCenter.GetItem(giftVO.getGiftItem[i].itemId).name
                 + "×" + giftVO.getGiftItem[i].count + "\n";
        }
        UIManager.instance.ShowAlertTip(int2String);
    }

    /// <summary>
    /// Uses the same first-buy test as SetPriceTxt to choose the free or paid purchase id;
    /// OnCallOil receives the result.
    /// </summary>
    public void BuyOil()
    {
        if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0 && UILocalData.SkipGiftFreePayment() == false)
            SDKBuy.instance.ItemBuy(BigGift.OIL_GIFT_FREE, OnCallOil, PayPos.PayPos_Posts);
        else
            SDKBuy.instance.ItemBuy(BigGift.OIL_GIFT, OnCallOil, PayPos.PayPos_Posts);
    }

    /// <summary>
    /// On success the first-buy flag is set, so later opens show the paid variant. The items are
    /// then granted, this view closes, and OilView is reactivated and its OnClickGoOn re-reads the
    /// oil counts and tries to use one.
    /// </summary>
    public void OnCallOil(bool _isSucceed)
    {
        if (_isSucceed)
        {
            Debug.LogError("buyOil");

            DataItemCenter.SetFirstBuy("freeGift", 1);
            AddItem();
            UIManager.CloseView("GiftView");
            OilView.instance.gameObject.SetActive(true);
            OilView.instance.OnClickGoOn();

        }

        isButtonCanPress = true;
    }
    /// <summary>
    /// Restarts the countdown that OilView.OnClickGoOn stopped before UseOil opened this view.
    /// </summary>
    public void OilReturn()
    {
        OilView.instance.gameObject.SetActive(true);
        OilView.instance.StartCountDown();
    }

    public void BuySpeed()
    {
        if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0 && UILocalData.SkipGiftFreePayment() ==false)
            SDKBuy.instance.ItemBuy(BigGift.SPEED_GIFT_FREE, OnCallSpeed, PayPos.PayPos_Posts);
        else
            SDKBuy.instance.ItemBuy(BigGift.SPEED_GIFT, OnCallSpeed, PayPos.PayPos_Posts);
    }

    /// <summary>
    /// On success the game is unpaused, the speed and pause buttons are re-enabled and speed-up is
    /// applied at once; SpeedReturn does the same except the speed-up.
    /// </summary>
    public void OnCallSpeed(bool _isSucceed)
    {
        if (_isSucceed)
        {
            Debug.LogError("buySpeed");
            DataItemCenter.SetFirstBuy("freeGift", 1);
            AddItem();
            UIManager.CloseView("GiftView");
            PortMgr.portGame.PauseManager_SetPause(false);
            GameView.instance.SetSpeedButtonOpen();
            GameView.instance.OnSpeedupClick();
            GameView.instance.PauseButtonEnable();
        }
        isButtonCanPress = true;
    }
    public void SpeedReturn()
    {
        PortMgr.portGame.PauseManager_SetPause(false);
        GameView.instance.PauseButtonEnable();
        GameView.instance.SetSpeedButtonOpen();
    }

    public void BuyTime()
    {
        if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0 && UILocalData.SkipGiftFreePayment() ==false)
            SDKBuy.instance.ItemBuy(BigGift.TIME_GIFT_FREE, OnCallTime, PayPos.PayPos_Posts);
        else
            SDKBuy.instance.ItemBuy(BigGift.TIME_GIFT, OnCallTime, PayPos.PayPos_Posts);
    }

    /// <summary>
    /// Mirrors OnCallOil but resumes TimeView instead.
    /// </summary>
    public void OnCallTime(bool _isSucceed)
    {
        if (_isSucceed)
        {
            Debug.LogError("buyTime");

            DataItemCenter.SetFirstBuy("freeGift", 1);
            AddItem();
            UIManager.CloseView("GiftView");
            TimeView.instance.gameObject.SetActive(true);

            TimeView.instance.OnClickGoOn();
        }

        isButtonCanPress = true;
    }
    public void TimeReturn()
    {
        TimeView.instance.gameObject.SetActive(true);
        TimeView.instance.StartCountDown();
    }
}
