/*
 * Shows a pop-up that offers one item, plus two purchases of item 240. PushAtStart or PushAtEnd
 * chooses a PushType and a start/end flag. Refresh then loads the item and its matching PushPage,
 * and RefreshPage shows the one button for that type along with the page's art. Each purchase
 * button calls SDKBuy.ItemBuy with a callback that updates DataItemCenter and then calls
 * OnClickClose, which returns to LevelView or to the menu depending on the type and flag.
 * pushItem, currentType and isStar are shared by these handlers, so Refresh must run before any
 * button is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicPackageView : BaseTweenView
{
	/// <summary>
	/// View key passed to UIManager whenever this panel closes itself.
	/// </summary>
	public static string PhysicalView = "PhysicPackageView";

	/// <summary>
	/// Set in Awake to the most recently awoken instance.
	/// </summary>
	public static PhysicPackageView instance;

	public GameObject buyButton;

	public GameObject testButton;

	public GameObject hardButton;

	public GameObject physicButton;

	public GameObject otherContent;

	public UITexture wordTexture;

	public UITexture itemTexture;

	public UISprite skillSprite;

	/// <summary>
	/// Filled in the inspector and searched by GetCurrentPage; the first entry with a matching
	/// itemId wins.
	/// </summary>
	public List<PushPage> pageContent;

	private Item pushItem;

	private PushPage currentPage;

	private PushType currentType;

	/// <summary>
	/// True after PushAtStart and false after PushAtEnd; OnClickClose reads it to choose
	/// LevelView's start flow instead of the menu.
	/// </summary>
	private bool isStar;

    public GameObject foreverBtn;

	/// <summary>
	/// BuyResult uses this as the PayConfigManager key; OnclickBuy sets it to 35 for an owned item,
	/// or to the item's level-1 price otherwise.
	/// </summary>
	private int buyPriceId;

	private void Awake()
	{
		instance = this;
	}

	public void PushAtStart(int type, int itemId)
	{
		UnityEngine.Debug.Log("push start type is" + type + "itemid is  " + itemId);
		// Both branches choose hardPush, so type does not change the result here.
		if (type == 1)
		{
			Refresh(itemId, PushType.hardPush);
		}
		else
		{
			Refresh(itemId, PushType.hardPush);
		}
		isStar = true;
	}

	public void PushAtEnd(int type, int itemId)
	{
		UnityEngine.Debug.Log("push PushAtEnd type is" + type + "itemid is  " + itemId);
		// Type 1 shows the buy button; any other value shows the test button.
		if (type == 1)
		{
			Refresh(itemId, PushType.buyPush);
		}
		else
		{
			Refresh(itemId, PushType.testPush);
		}
		isStar = false;
	}

	public void Refresh(int itemId, PushType type)
	{
		// pushItem must not be null, because the page lookup reads its itemId; a failed lookup
		// leaves currentPage null.
		pushItem = ItemManager.instance.GetItem(itemId);
		currentType = type;
		currentPage = GetCurrentPage(pushItem.itemId);
		RefreshPage();
	}

	private void Start()
	{
		ShowTweenInvoke();
	}

	private void RefreshPage()
	{
		RefreshButton();
		RefreshTexture();
	}

	private void RefreshTexture()
	{
		// When no page was found, the previous textures and sprite stay in place and only a log
		// line is written.
		if (currentPage != null)
		{
			wordTexture.mainTexture = currentPage.world;
			wordTexture.MakePixelPerfect();
			itemTexture.mainTexture = currentPage.itemSprite;
			itemTexture.MakePixelPerfect();
			skillSprite.spriteName = currentPage.skillSpriteName;
		}
		else
		{
			UnityEngine.Debug.Log("get conten error");
		}
	}

	private void RefreshButton()
	{
		// Every button is hidden first so that exactly one is visible after the switch; an unknown
		// type leaves all four hidden.
		buyButton.SetActive(false);
		testButton.SetActive(false);
		hardButton.SetActive(false);
		physicButton.SetActive(false);
		switch (currentType)
		{
		case PushType.buyPush:
			buyButton.SetActive(true);
			break;
		case PushType.testPush:
			testButton.SetActive(true);
			break;
		case PushType.hardPush:
			hardButton.SetActive(true);
			break;
		case PushType.physicPush:
			physicButton.SetActive(true);
			break;
		default:
			UnityEngine.Debug.LogError("your pushtype is out of range and is  " + currentType);
			break;
		}
		// otherContent is hidden only for physicPush, and shown for every other type.
		if (currentType == PushType.physicPush)
		{
			otherContent.SetActive(false);
		}
		else
		{
			otherContent.SetActive(true);
		}
	}

	private PushPage GetCurrentPage(int itemid)
	{
		foreach (PushPage item in pageContent)
		{
			if (item.itemId == itemid)
			{
				return item;
			}
		}
		UnityEngine.Debug.LogError("cant find page and itemid is " + itemid);
		return null;
	}

	protected override void HideTweenEnd()
	{
		// When the hide tween ends, the view is removed by its key.
		base.HideTweenEnd();
		UIManager.CloseView(PhysicalView);
	}

    public void OnClickFull()
    {
            // Returns early if the count is 100 or more, or if the level is 2 or more.
            Item eItem = DataItemCenter.GetItem(240);
            if (eItem.Count >= 100)
            {
                UIManager.instance.ShowAlertTip("体力值已满");
                return;
            }

            if (eItem.Level >= 2)
            {
                UIManager.instance.ShowAlertTip("已拥有无限体力");
                return;
            }
            else
            {
                // The price comes from the first buy row whose count is 20; if there is no such
                // row, 0 is sent as the price.
                int price = 0;
                DataPropBuyVO[] propBuys = DataCenter.GetPropBuyLevelList(240);
                for (int i = 0; i < propBuys.Length; i++)
                {
                    if (propBuys[i].count == 20)
                    {
                        price = propBuys[i].price;
                        break;
                    }
                }
                SDKBuy.instance.ItemBuy(240, 100, price, ClickFullResult, PayPos.EnergyBuy);

            }
    }

    private void ClickFullResult(bool isSuccess)
    {
        if(isSuccess)
        {
            Item eItem = ItemManager.instance.GetItem(240);
            // On success the count is set, not added, to 100; a failed purchase leaves the panel
            // open.
            DataItemCenter.SetItemCount(240, 100);
            OnClickClose();
        }
    }

    public void OnClickForever()
    {
            Item eItem = DataItemCenter.GetItem(240);
            // Only the level is checked here; the count is not.
            if (eItem.Level >= 2)
            {
                UIManager.instance.ShowAlertTip("已拥有无限体力");
                return;
            }
            else
            {
                int price = 0;
                DataPropBuyVO[] propBuys = DataCenter.GetPropBuyLevelList(240);
                for (int i = 0; i < propBuys.Length; i++)
                {
                    // The price comes from the row whose count is 9999, and falls back to 0 in the
                    // same way.
                    if (propBuys[i].count == 9999)
                    {
                        price = propBuys[i].price;
                        break;
                    }
                }

                SDKBuy.instance.ItemBuy(240, 9999, price, ClickForverResult, PayPos.EnergyBuy);
            }
    }

    private void ClickForverResult(bool isSuccess)
    {
        if(isSuccess)
        {
            // The count is refilled to 100 and the level raised by one; both click handlers refuse
            // once the level is 2 or more.
            DataItemCenter.SetItemCount(240, 100);
            DataItemCenter.AddItemLevel(240, 1);

            UIManager.instance.ShowAlertTip("购买成功, 已拥有无限体力");
            OnClickClose();
        }
    }

    public void OnClickClose()
	{
        // The hide tween starts before routing, and HideTweenEnd later closes the view by key as
        // well.
        HideTween();
		// physicPush is checked first, then isStar; the remaining case goes back to the menu.
		if (currentType == PushType.physicPush)
		{
			LevelView.instance.clickType = LevelViewClickType.None;
            UIManager.CloseView(PhysicalView);
        }
		else if (isStar)
		{
			LevelView.instance.CloseView(LevelViewClickType.Start);
		}
		else
		{
			UIManager.CloseView(PhysicalView);
			Loader.GotoMenu();
		}
	}

	public void OnClickTest()
	{
		// Marks a free trial of the current item, which the menu reads after GotoMenu.
		UILocalData.isTryFree = true;
		UILocalData.TryItemId = pushItem.itemId;
		Loader.GotoMenu();
	}

	public void OnclickBuy()
    {
		// An item that is already owned skips payment: BuyResult runs at once with pay config 35.
		if (pushItem.Count > 0)
		{
            buyPriceId = 35;
            BuyResult(true);
		}
		else
		{
		    // Items tagged avatar take their price from the role level data, and all others from
		    // the snowboard level data, each through its level1Id.
		    bool isRole = DataItemCenter.CheckItemTag(pushItem.itemId, "avatar");
		    int pointValue;
		    if (isRole)
		    {
		        pointValue = DataCenter.GetDataRoleLevel(DataCenter.GetDataRole(pushItem.itemId).level1Id).price;
		    }
		    else
		    {
		        pointValue = DataCenter.GetDataSnowboardLevel(DataCenter.GetDataSnowboard(pushItem.itemId).level1Id).price;
		    }

		    PayPos payPos;
		    if (currentType == PushType.hardPush)
		    {
		        payPos = PayPos.HardPushView;
		    }
		    else
		    {
		        payPos = PayPos.PhyPackageView;
		    }

            // The price itself is stored as the pay config key that BuyResult reads.
            buyPriceId = pointValue;
            SDKBuy.instance.ItemBuy(pushItem.itemId, 1, pointValue, BuyResult,payPos);
		}
	}

    private void BuyResult(bool isSucceed)
    {
        if(isSucceed)
        {
            // One unit is added here only when the matched pay config has no money price;
            // otherwise the count is left unchanged.
            if(PayConfigManager.getPayConfig(buyPriceId).priceInMoney <= 0f)
            {
                DataItemCenter.AddItemCount(pushItem.itemId, 1);
            }

            // Equips the item, testing the snowboard tag before avatar; an item with neither tag
            // is only logged, and the tip and close still follow.
            if (DataItemCenter.CheckItemTag(pushItem.itemId, "snowboard"))
            {
                GameDataManager.setVal(G_DataType.SnowboardId, pushItem.itemId);
            }
            else if (DataItemCenter.CheckItemTag(pushItem.itemId, "avatar"))
            {
                GameDataManager.setVal(G_DataType.RoleId, pushItem.itemId);
            }
            else
            {
                UnityEngine.Debug.LogError("pushItem.itemId is" + pushItem.itemId);
            }

            UIManager.instance.ShowAlertTip(pushItem.name + "+1");
            OnClickClose();
        }
    }

	public void OnClickHard()
	{
        OnClickClose();
	}

	/// <summary>
	/// Grants one unit through ItemManager and equips it, testing avatar before snowboard, then
	/// runs HideTweenEnd and OnClickClose.
	/// </summary>
	private void BuyItem()
	{
		int itemId = pushItem.itemId;
		ItemManager.instance.AddItem(itemId, 1);
		if (DataItemCenter.CheckItemTag(itemId, "avatar"))
		{
			GameDataManager.setVal(G_DataType.RoleId, itemId);
		}
		else if (DataItemCenter.CheckItemTag(itemId, "snowboard"))
		{
			GameDataManager.setVal(G_DataType.SnowboardId, itemId);
		}
		HideTweenEnd();
	    OnClickClose();
	}

	protected override void OnBack()
	{
		// The back key closes the panel the same way the close button does.
		OnClickClose();
	}
}
