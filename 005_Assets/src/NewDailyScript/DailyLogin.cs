/*
 * Runs the once-a-day gift popup. The static isNewDay compares the date saved in PlayerPrefs with
 * today and leaves dayOfMonth at today's day, or at -1 when the gift was already taken. The view
 * then loads the gift record for dayOfMonth and lays out the base rewards. Receive grants the base
 * rewards plus one tier picked by how many of item 803 the player holds, then saves today, hides
 * the view and sets dayOfMonth back to -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyLogin : BaseTweenView
{
    /// <summary>
    /// -1 means there is nothing to receive; isReceive reports true for it.
    /// </summary>
    public static int dayOfMonth = -1;
    public static int[] m_dailyCoin = new int[] { 300, 500, 800, 1000, 1500, 2000, 3000 };
    
    public DataDailyGiftVO daliyGift;
    
    public Transform[] giftTrans;
    public DailyViewItem giftItem;
    public UISprite titleSprite;
    bool isClick = false;
    List<DailyViewItem> giftItemList = new List<DailyViewItem>();

	public UIAtlas menuCommonAtlas;
	public UIAtlas headIconAtlas;
    public UIAtlas giftAtlas;
    protected override void OnBack()
    {
        Receive();
    }
    public void Receive()
    {
        // isClick lets Receive grant only once per view, even if both the back key and a button
        // call it.
        if (isClick) return;
        isClick=true;
        string _str ="恭喜你获得每日礼包\n";
        _str = ReceiveRewardFunc(_str, daliyGift.everyDayGetItemV0);

        // A count of 0 adds no tier, and 1 to 3 pick their own tier; any other count, 4 or more or
        // negative, falls to the default and gets the third tier.
        switch (DataItemCenter.GetItemCount(803))
        {
            case 0:
                break;
            case 1:
                _str = ReceiveRewardFunc(_str, daliyGift.everyDayGetItemV1);
                break;
            case 2:
                _str = ReceiveRewardFunc(_str, daliyGift.everyDayGetItemV2);
                break;
            case 3:
                _str = ReceiveRewardFunc(_str, daliyGift.everyDayGetItemV3);
                break;
            default:
                _str = ReceiveRewardFunc(_str, daliyGift.everyDayGetItemV3);
                break;
        }

        UIManager.instance.ShowAlertTip(_str);

        SaveData();
        HideTween();
        dayOfMonth = -1;
    }

    /// <summary>
    /// Each entry adds its count to the item, marks fragment items as new, and appends a
    /// "name×count" line, so two entries give two lines after the header.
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
            _str += DataItemCenter.GetItem(_everyDayGetItemV[i].itemId).name + "×" + _everyDayGetItemV[i].count+"\n";
        }
        return _str;
    }

    /// <summary>
    /// Replaces _str entirely with the VIP header and the three given lines.
    /// </summary>
    private void slideWord(ref string _str, string daimond, string coin, string phsical)
    {
        _str = "恭喜你获得VIP礼包\n" + daimond + "\n" + coin + "\n" + phsical;
    }

    private static string keyOfMonth = "monthOfDate";
    private static string keyOfYear = "YyarOfDate";
    private static string keyOfDay = "dayOfDate";
    static int monthOfYear = 0;
    static int m_currentYear = 0;

    public static bool isReceive()
    {
        if (dayOfMonth == -1)
            return true;
        else
            return false;
    }

    public void VIP_Receive()
    {
        Receive();
        UIManager.OpenView("VipView", "DailyView");
    }

    public void init(int num)
    {
        // The argument is ignored; GetData reads the static dayOfMonth set by isNewDay.
        GetData();
    }
    void GetData()
    {
        daliyGift = DataCenter.GetDailyGiftList(dayOfMonth);
        ShowPanelSprite();
    }
    void Start()
    {
        ShowTweenInvoke();
        init(dayOfMonth);
    }
    protected override void ShowTweenEnd()
    {
        base.ShowTweenEnd();
    }
    protected override void HideTweenEnd()
    {
        base.HideTweenEnd();
        // Opens the menu view before closing this one.
        UIManager.OpenView("MenuView", "None");
        UIManager.CloseView("DailyView");
    }

    /// <summary>
    /// A saved year of 0 means no date has been saved, since PlayerPrefs.GetInt returns 0 for a
    /// missing key. Otherwise a saved year, month or day earlier than today's counts as new,
    /// checked in that order; e.g. same year and month with saved day 14 and today 15 gives true
    /// with dayOfMonth 15. Any other case sets dayOfMonth to -1.
    /// </summary>
    public static bool isNewDay()
    {
        ReadData();
        if (m_currentYear == 0)
        {
            dayOfMonth = System.DateTime.Now.Day;
            return true;
        }
        else if (m_currentYear < System.DateTime.Now.Year)
        {
            dayOfMonth = System.DateTime.Now.Day;
            return true;
        }
        else if (monthOfYear < System.DateTime.Now.Month)
        {
            dayOfMonth = System.DateTime.Now.Day;
            return true;
        }
        else if (dayOfMonth < System.DateTime.Now.Day)
        {
            dayOfMonth = System.DateTime.Now.Day;
            return true;
        }
        else
        {
            dayOfMonth = -1;
            return false;
        }
    }

    public static void SaveData()
    {

        // Saving today's date makes the next isNewDay call on the same day return false.
        PlayerPrefs.SetInt(keyOfYear, System.DateTime.Now.Year);
        PlayerPrefs.SetInt(keyOfMonth, System.DateTime.Now.Month);
        PlayerPrefs.SetInt(keyOfDay, System.DateTime.Now.Day);
        PlayerPrefs.Save();
    }

    static void ReadData()
    {
        // ReadData overwrites dayOfMonth with the saved day, which isNewDay then compares and
        // replaces.
        m_currentYear = PlayerPrefs.GetInt(keyOfYear);
        monthOfYear = PlayerPrefs.GetInt(keyOfMonth);
        dayOfMonth = PlayerPrefs.GetInt(keyOfDay);
    }

    /// <summary>
    /// 显示礼物图片
    /// </summary>
    public void ShowPanelSprite()
    {
        // Only the base reward list is shown, and entries beyond the number of giftTrans slots are
        // not shown.
        for (int i = 0; i < daliyGift.everyDayGetItemV0.Length; i++)
        {
            if (i >= giftTrans.Length)
                return;
            GameObject giftPrefabItem = Instantiate(giftItem.giftSelf) as GameObject;
            giftPrefabItem.transform.parent = giftTrans[i];
            giftPrefabItem.transform.localScale = Vector3.one;
            giftPrefabItem.transform.localPosition = Vector3.zero;
            DailyViewItem _viewItem = giftPrefabItem.GetComponent<DailyViewItem>();
            GetItemSpriteName(_viewItem.giftSprite ,daliyGift.everyDayGetItemV0[i].spriteName ,daliyGift.everyDayGetItemV0[i].atlasName);
            _viewItem.SetGiftItem(daliyGift.everyDayGetItemV0[i].count);            
        }
    }

    public void GetItemSpriteName(UISprite _uiSprite ,string _spriteName ,string _atlasName)
    {       
        ShowIcon(_uiSprite, _spriteName ,_atlasName);
    }

    void ShowIcon(UISprite itemSprite ,string _spriteName , string _atlasName)
    {
        ShowIconFunc(itemSprite, GetAtlas(_atlasName), _spriteName);
    }

    private void ShowIconFunc(UISprite itemSprite, UIAtlas itemAtlas, string itemSpriteName)
    {
        itemSprite.atlas = itemAtlas;
        itemSprite.spriteName = itemSpriteName;
    }

    /// <summary>
    /// Maps an atlas name from the gift data to an assigned atlas; an unknown name gives null.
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
    
}
