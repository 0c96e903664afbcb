/*
 * Shop screen built on BaseTweenView. It shows the counts of items 240, 2 and 1 and refreshes them
 * on every ItemCountChangeEvent. Coin and diamond purchases look up the price by count in
 * DataCenter's prop-buy list for items 2 and 1, then call SDKBuy. isClick blocks further purchases
 * until CoinBuyResult runs. Three pages are scrolled with a SpringPanel, and the pager opens on
 * page 1 at Start. When the hide tween ends, the click state of whichever other views exist is
 * reset and the view is closed.
 */
using UnityEngine;
using System.Collections.Generic;
using PaySDK;
public class ShopView : BaseTweenView
{
	public static ShopView instance;
	public List<UINum> m_numList;
	Item buyItem;
	int buyCount;
    public GameObject leftButton;
    public GameObject rightButton;
	public SpringPanel targetSpringView;
    public UILabel buyCoin5000Lable;
    public UILabel buyCoin20000Lable ;
    public UILabel diamond20Lable;
    public UILabel diamond70Lable;
    public UILabel diamond180Lable;
    public UILabel diamond600Lable;

	void Start()
	{
		ShowTweenStart ();
		sync_data();
		CheckCurShop ();
        ShowAdvanceTxt();
	}

	void Awake()
	{
		instance = this;
		// The listener is added in Awake and removed in OnDestroy, so the shop is refreshed for as
		// long as the object exists.
		GameEventDispatcher.addListener ("ItemCountChangeEvent", OnItemChange);
	}

	void OnDestroy()
	{
		GameEventDispatcher.removeListener ("ItemCountChangeEvent", OnItemChange);
		
	}

	void OnItemChange(object sender, GameEvent evt)
	{
		sync_data ();
	}

	protected override void HideTween ()
	{
		base.HideTween ();
	}

	protected void sync_data()
	{
		m_numList [0].SetValue (DataItemCenter.GetItemCount (240));//240 physical
		m_numList [1].SetValue (DataItemCenter.GetItemCount (2));//2 coin
		m_numList [2].SetValue (DataItemCenter.GetItemCount (1));//1 dimand
	}


    protected override void HideTweenEnd ()
	{
		// Each view may be missing, so each one is checked for null before its click state is
		// reset.
		if (SelectView.instance != null) {
			if (SelectView.instance.OneKeyBuyParticle != null) {
				SelectView.instance.OneKeyBuyParticle.SetActive (true);
			}
		}
		if (SelectView.instance != null) {
			SelectView.instance.clickType = SelectViewClickType.None;
		}
		if( LevelView.instance != null ){
			LevelView.instance.clickType = LevelViewClickType.None;
		}
        if(UpgradeView.instance != null)
        {
            UpgradeView.instance.isBackClick = false;
        }
		UIManager.CloseView("ShopView");
	}

    bool isClick = false;

	public void OnClickReturn()
	{
		// Return is ignored until the show tween has finished and after hiding has begun, so the
		// hide cannot start twice.
		if (!isShowEnd || isHideStart)
			return;
		HideTween();
	}
    int curPanel = 1;

	public void BuyCoin(int count)
	{
        // isClick is cleared only in CoinBuyResult, which both coin and diamond purchases use as
        // their callback.
        if (isClick)
        {
            return;
        }
        else
        {
            isClick = true;
            DataPropBuyVO[] datas = DataCenter.GetPropBuyLevelList(2);

            int price = 0;
            // The price comes from the first entry whose count matches. If none matches, the price
            // stays 0 and an error is logged.
            for (int i = 0; i < datas.Length; i++)
            {
                if (datas[i].count == count)
                {
                    price = datas[i].price;
                    break;
                }
            }
            // buyItem and buyCount are kept for the callback's alert, which shows the item name
            // followed by "+" and the count, such as "+5000".
            buyItem = DataItemCenter.GetItem(2);
            buyCount = count;
        
			if(price == 0){
				Debug.LogError("price id is 0");
			}
			SDKBuy.instance.ItemBuy(2, count, price, CoinBuyResult,PayPos.CoinBuy);
			Debug.Log ("  count is  " + count);
        }
	}

	void CoinBuyResult(bool isSucceed)
	{
        isClick = false;
        if (isSucceed)
        {
            UIManager.instance.ShowAlertTip(buyItem.name + "+" + buyCount);
        }
	}

	public void BuyDiamond(int count)
	{
        if (isClick)
        {
            return;
        }
        else
        {
            isClick = true;
            DataPropBuyVO[] datas = DataCenter.GetPropBuyLevelList(1);

            int price = 0;
            for (int i = 0; i < datas.Length; i++)
            {
                if (datas[i].count == count)
                {
                    price = datas[i].price;
                    break;
                }
            }
            // Diamonds (item 1) are set up like coins, but without the zero-price log.
            buyItem = DataItemCenter.GetItem(1);
            buyCount = count;
            //SDK返回方法 参数：id  个数  价格 结果界面 购买点（统计用）PayPos
            SDKBuy.instance.ItemBuy(1, count, price, CoinBuyResult, PayPos.CoinBuy);
        }
	}

	public void BuyEnergy(int count = 50)
	{
	}

	public void CheckCurShop(){
		curPanel = 1;
		RefashPanel ();
	}
	public void LeftButton(){
		// curPanel stays between 1 and 3; LeftButton and RightButton only move it inside that
		// range.
		if (curPanel > 1){
			curPanel--;
			RefashPanel ();
		}
	}
    public void RightButton()
    {
        if (curPanel < 3)
        {
            curPanel++;
            RefashPanel();
        }
        
    }
    public void RefashPanel()
    {
        if (!(curPanel < 3))
        { 
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }

        if (!(curPanel > 1))
        {
           leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }

        rightButton.SetActive(false);
        leftButton.SetActive(false);
        // The target offset moves 1200 units left per page: page 1 is 0, page 2 is -1200 and page
        // 3 is -2400 on X. Turning on the SpringPanel animates the scroll to that point.
        targetSpringView.target = (curPanel - 1) * new Vector3(-1200, 0, 0);
        targetSpringView.enabled = true;
    }
    public void OnClickPhysical()
    {
        // The shop starts hiding, and the physical package view opens with "ShopView" as the
        // second argument, then refreshes for item 240 with the physical push type.
        HideTween();
        UIManager.OpenView(PhysicPackageView.PhysicalView, "ShopView");
        PhysicPackageView.instance.Refresh(240,PushType.physicPush);

    }


    protected override void OnBack()
    {
        OnClickReturn();
    }

    void ShowAdvanceTxt()
    {
        // Charge items 13 to 18 fill the six price labels in order: the two coin packs, then the
        // four diamond packs.
        UILocalData.SetButtonAdvanceTxt(buyCoin5000Lable, PaymentManager.instance.getChargeItem(13).money, "购买需要{0}元", true);
        UILocalData.SetButtonAdvanceTxt(buyCoin20000Lable, PaymentManager.instance.getChargeItem(14).money, "购买需要{0}元", true);
        UILocalData.SetButtonAdvanceTxt(diamond20Lable, PaymentManager.instance.getChargeItem(15).money, "购买需要{0}元", true);
        UILocalData.SetButtonAdvanceTxt(diamond70Lable, PaymentManager.instance.getChargeItem(16).money, "购买需要{0}元", true);
        UILocalData.SetButtonAdvanceTxt(diamond180Lable, PaymentManager.instance.getChargeItem(17).money, "购买需要{0}元", true);
        UILocalData.SetButtonAdvanceTxt(diamond600Lable, PaymentManager.instance.getChargeItem(18).money, "购买需要{0}元", true);
    }

}
