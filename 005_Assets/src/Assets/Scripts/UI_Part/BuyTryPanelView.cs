/*
 * Shows a purchase offer for one weapon. SetTryItem spawns the weapon's UI model under itemIcon
 * and sets it spinning. It then fills the name, description, cost icon and price text from the
 * weapon's level-1 record and that record's pay config. OnClickBuy passes the purchase to SDKBuy
 * with OnBuy as the callback; on success OnBuy grants the item, equips it through SelectView and
 * closes the view. SetTryItem must run before any click, because the buy path reads the itemId it
 * stores.
 */
using UnityEngine;

public class BuyTryPanelView : BaseTweenView
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awoken panel.
	/// </summary>
	public static BuyTryPanelView instance ;
	
	/// <summary>
	/// Seconds for one full 360 degree turn of the looping model tween.
	/// </summary>
	public float rotateDurtion = 1 ;
	
	public GameObject itemIcon ;
	
	public UISprite buttonLableSprite ;
	
	public UILabel buyWeaponLable ;
	
	public UILabel nameLable ;
	/// <summary>
	/// Format string: {0} receives the item's name.
	/// </summary>
	public string nameLableText ;
	
	public UILabel discussLable ;
	/// <summary>
	/// Shown as-is; it is not passed through string.Format.
	/// </summary>
	public string discussLableText ;
	
	public UISprite buyTypeIconSprite ;
	public string diamondSpriteName = "" ;
	public string coinSpriteName = "" ;
	
	public UILabel buyCostLable ;
	public string buyCostTxt ;
	
	/// <summary>
	/// Stored by SetTryItem and read by the buy click, BuyItem, OnBuy and GetItemPrice.
	/// </summary>
	private int itemId ;
	
	/// <summary>
	/// Cleared by either button click. Only OnBuy sets it back, so a second click is ignored while
	/// a purchase is pending.
	/// </summary>
	private bool isTouchCanTouch = true ;
	
	private void Awake()
	{
		instance = this ;
	}
	
	//---------可以从服务器传值需要添加的方法
	public void SetTryItem(int _itemId)
	{
		// An id of 0 falls back to weapon 1100.
		if(_itemId == 0)
			_itemId = 1100 ;
		
		DataWeaponVO _data = DataCenter.GetDataWeapon(_itemId) ;
		
		// The weapon record only points to its level-1 record. That record's price field is used
		// as a pay config id, not as an amount.
		DataWeaponLevelVO _levelData = DataCenter.GetDataWeaponLevel(_data.level1Id) ;
				
		ChangeGetButtonLableSprite() ;
		
		
		string _resourceString = "UI/" + _data.prefab ;
		Debug.LogError("resource = " + _resourceString) ;
		GameObject temp = Resources.Load(_resourceString) as GameObject ;
		GameObject _obj = Instantiate(temp) as GameObject ;
		// After reparenting, scale and position are reset so the model sits at itemIcon's origin
		// at unit size.
		_obj.transform.parent = itemIcon.transform ;
		_obj.transform.localScale = Vector3.one ;
		_obj.transform.localPosition = Vector3.zero ;
		
		TweenRotation _tween = _obj.gameObject.AddComponent<TweenRotation>() ;
		_tween.from = Vector3.zero ;
		_tween.to = new Vector3(0, 360, 0) ;
		_tween.style = UITweener.Style.Loop ;
		_tween.duration = rotateDurtion ;
		// The tween runs on real time, so the model keeps spinning even when the game's time scale
		// is 0.
		_tween.ignoreTimeScale = true ;
		_tween.PlayForward() ;
		
		itemId = _itemId ;
		
		//Set Name lable
		Item _item = DataItemCenter.GetItem(_itemId) ;
		string _nameTxt = string.Format(nameLableText, _item.name) ;
		SetNameLalbe(_nameTxt) ;
		string _discussTxt = discussLableText ;
		SetDiscussLable(_discussTxt) ;
		// GetItemPrice derives the same pay config id as _levelData.price, so the cost icon and
		// the button text read one config.
		SetCostIcon(GetItemPrice(itemId)) ;
		CheckPayType(_levelData.price) ;
		
	}
	
	private void ChangeGetButtonLableSprite()
	{
		UILocalData.SetPayButton(ButtonType.立即领取, null, buttonLableSprite) ;
	}
	
	/// <summary>
	/// Writes the button text for the first currency with a positive price, checked in the order
	/// coin, diamond, fragment, money. If none is positive, the label is left unchanged.
	/// </summary>
	private void CheckPayType(int _priceId)
	{
		PayConfigItem _payConfig = PayConfigManager.getPayConfig(_priceId) ;
		if(_payConfig.priceInCoin > 0)
		{
			UILocalData.SetButtonAdvanceTxt(buyWeaponLable, _payConfig.priceInCoin, "购买需要{0}金币", true) ;	
		}
		else if(_payConfig.priceInDiamond > 0)
		{
			UILocalData.SetButtonAdvanceTxt(buyWeaponLable, _payConfig.priceInDiamond, "购买需要{0}钻石", true) ;	
		}
		else if(_payConfig.priceInFragment > 0)
		{
			UILocalData.SetButtonAdvanceTxt(buyWeaponLable, _payConfig.priceInMoney, "购买需要{0}钻石", true) ;	
		}
		else if(_payConfig.priceInMoney > 0)
		{
			UILocalData.SetButtonAdvanceTxt(buyWeaponLable, _payConfig.priceInMoney, "购买需要{0}元", true) ;	
		}
		
	}
	
	/// <summary>
	/// Checks fragment before coin and diamond. The fragment icon is the sprite of the item named
	/// by buyInFragmentId. With no positive price, the icon and cost label are hidden, and nothing
	/// here shows them again.
	/// </summary>
	private void SetCostIcon(int _priceId)
	{
		PayConfigItem _config = PayConfigManager.getPayConfig(_priceId) ;
		if(_config.priceInFragment > 0)
		{
			
			buyTypeIconSprite.spriteName = DataItemCenter.GetItem(_config.buyInFragmentId).spriteName ;
			buyCostLable.text = string.Format(buyCostTxt, _config.priceInFragment) ;
		}
		else if (_config.priceInCoin > 0)
		{
			buyTypeIconSprite.spriteName = coinSpriteName ;
			buyCostLable.text = string.Format(buyCostTxt, _config.priceInCoin) ;
		}
		else if(_config.priceInDiamond > 0)
		{
			buyTypeIconSprite.spriteName = diamondSpriteName ;
			buyCostLable.text = string.Format(buyCostTxt, _config.priceInDiamond) ;
		}
		else
		{
			buyTypeIconSprite.gameObject.SetActive(false) ;
			buyCostLable.gameObject.SetActive(false) ;	
		}
	}
	
	private void SetNameLalbe(string _text)
	{
		nameLable.text = _text ;	
	}
	
	private void SetDiscussLable(string _text)
	{
		discussLable.text = _text ;	
	}
	
	//---------购买按钮的点击事件
	public void OnClickBuy()
	{
		if(!isTouchCanTouch)
			return ;
		isTouchCanTouch = false ;
		BuyItem(itemId) ;
	}
	
	//---------返回的按钮点击事件
	public void OnClickReturn()
	{
		if(!isTouchCanTouch)
			return ;
		isTouchCanTouch = false ;
		UIManager.CloseView("BuyTryPanelView") ;
	}
	///---------点击购买道具的方法
	private void BuyItem(int _ItemId)
	{
			// Buys one unit. The price argument is the pay config id from GetItemPrice, and OnBuy
			// is called with the result.
			SDKBuy.instance.ItemBuy(itemId, 1, GetItemPrice(itemId), OnBuy, PayPos.BUYTRYADVANCEVIEW);
	}
	///购买成功回调方法
	public void OnBuy(bool _isSucceed)
	{
			if(_isSucceed)
			{
				// Sets the owned count to 1 rather than adding to it. The item is then equipped
				// through SelectView with slot argument 3.
				DataItemCenter.SetItemCount(itemId, 1) ;
				string _tempTxt = "恭喜你获得" + DataItemCenter.GetItem(itemId).name + "×1" ;
				UIManager.instance.ShowAlertTip(_tempTxt) ;
				SelectView.EquipChooseItemWhichChooseById(3, itemId) ;
				UIManager.CloseView("BuyTryPanelView") ;
			}
			// Runs on success and on failure, so the player can retry after a failed payment.
			isTouchCanTouch = true ;
	}
	
	/// <summary>
	/// Returns the level-1 record's price field, which callers treat as a pay config id.
	/// </summary>
	private int GetItemPrice(int _itemId)
	{
		int _tempId = DataCenter.GetDataWeapon(_itemId).level1Id ;
		DataWeaponLevelVO _levelData = DataCenter.GetDataWeaponLevel(_tempId) ;
		int _tempPrice = _levelData.price ;
		return _tempPrice ;
	}
}
