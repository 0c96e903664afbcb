/*
 * Shown while TrySystem runs a trial of an item, and offers to buy that item permanently. Start
 * reads the trial item id, sets its icon from a fixed id table and its name, and writes the price
 * text. It also subscribes to TrySystem.CloseTryHandleEvent so the trial system can close the
 * panel; ClosePanel unsubscribes. Update refreshes the remaining-time text every frame. OnClickBuy
 * sets SelectView's clickType to Back as a lock and starts a purchase through SDKBuy. OnBuy grants
 * the item and stops the trial on success, and it resets clickType to None in every case.
 */
using UnityEngine;

public class TryAdvanceView : BaseTweenView
{
	public static TryAdvanceView instance ;
	 
	public Transform self;
	
	/// <summary>
	/// Overwritten in Start with TrySystem's current trial item.
	/// </summary>
	public int itemId;
	
	public UILabel nameLable;	
	
	public UILabel timeLable;
	
	
	
	//-------------图标numbersprite 
	public UISprite itemSprite;	
	//-----------加载图片的图集
	public UIAtlas menuCommonAtlas;
	
	public UIAtlas headIconAtlas;
	
	public UIAtlas giftAtlas ;
	
	
	//-----------购买的价格
	public UILabel buyRmbLable;
	
	/// <summary>
	/// A UILabel, passed to SetPayButton as its label argument.
	/// </summary>
	public UILabel buyButtonLableSprite ;
	
	private void Awake()
	{
		instance = this;
		
	}
	
	void Start () {
		// Must run before SetNameLable, because the name lookup reads itemId.
		SetItemId();
		SetNameLable();
		
		ShowRmbLable() ;
		
		
		// Lets TrySystem close this panel, for example when the trial ends. The handler is removed
		// in ClosePanel.
		TrySystem.instance.CloseTryHandleEvent += TrySystemClosePanel;
	}
	
	// Update is called once per frame
	void Update () {
		SetTimeLable();
	}
	
	void SetItemId () {
		
		itemId = TrySystem.instance.GetTryItem () ;
		
		SetItemSprite ();
	}
	
	//社设置倒数时间
	private void SetTimeLable () {
		
		// Text comes from TrySystem each frame, so it follows the trial's remaining time.
		timeLable.text = TrySystem.instance.GetSurplusTimeText ();
		
	}
	
	private void SetNameLable () {
		
		nameLable.text = DataItemCenter.GetItem(itemId).name;
		
	}
	
	private void SetItemSprite () {
		
		GetItemSpriteName (itemId, itemSprite) ;
		
	}
	
	/// <summary>
	/// Fills any sprite passed in, not only itemSprite, using the same icon table.
	/// </summary>
	public void GetItemSpriteName (int _itemId, UISprite _uiSprite) {
		ShowIcon(_itemId, _uiSprite) ;
	}
	
	private void ShowIcon(int itemId,UISprite itemSprite) {
		// Ids not listed leave the sprite's atlas and name unchanged.
		switch (itemId){
			
			case 2 :
			    ShowIconFunc(itemSprite,menuCommonAtlas,"shop_jinbis") ;
			    break ;
			 
			case 240 :
				ShowIconFunc(itemSprite,menuCommonAtlas,"tili-Big") ;
				break ;
				
			case 1 :
				ShowIconFunc(itemSprite,menuCommonAtlas,"sc_zuanshi2") ;
				break ;
			// 头像1
			case 100 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-tou-xiang-0") ;
				break ;
				// 头像2
			case 101 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-tou-xiang-1") ;
				break ;
				// 头像3
			case 102 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-tou-xiang-2") ;
				break ;
				// 头像4
			case 103 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-tou-xiang-3") ;
				break ;
				// 头像5
			case 104 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-tou-xiang-4") ;
				break ;
			// 狙击武器
			case 1100 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1100") ;
				break ;
				// 无限子弹武器
			case 1101 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1101") ;
				break ;
				// 火炮
			case 1103 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1103") ;
				break ;
				// 榴弹
			case 1104 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1104") ;
				break ;
				// 毒箭
			case 1112 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1112") ;
				break ;
				// 电箭
			case 1113 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1113") ;
				break ;
				// 加特林
			case 1106 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1106") ;
				break ;
				// 冲锋枪
			case 1107 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1107") ;
				break ;
				// 火箭筒
			case 1109 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1109") ;
				break ;
				// 电磁炮
			case 1110 :
				ShowIconFunc(itemSprite,headIconAtlas,"sj-weapon-1110") ;
				break ;
                // 时间增加       
			case 808 :
				ShowIconFunc(itemSprite,giftAtlas,"TimeIcon1") ;
				break ;
			case 809 :
				ShowIconFunc(itemSprite,giftAtlas,"TimeIcon2") ;
				break ;
			case 810 :
				ShowIconFunc(itemSprite,giftAtlas,"TimeIcon3") ;
				break ;
				// 加速
			case 811 :
				ShowIconFunc(itemSprite,giftAtlas,"SpeedIcon") ;
				break ;
				// 绿油
			case 820 :
				ShowIconFunc(itemSprite,giftAtlas,"greenOil") ;
				break ;
				// 蓝油
			case 821 :
				ShowIconFunc(itemSprite,giftAtlas,"blueOil") ;
				break ;
				// 红油
			case 822 :
				ShowIconFunc(itemSprite,giftAtlas,"redOil") ;
				break ;
			case 960 :
				ShowIconFunc(itemSprite,headIconAtlas,"新风") ;	
				break ;
			case 961 :
				ShowIconFunc(itemSprite,headIconAtlas,"流星") ;
				break ;
			case 962 :
				ShowIconFunc(itemSprite,headIconAtlas,"光轮") ;
				break ;
			case 963 :
				ShowIconFunc(itemSprite,headIconAtlas,"飞火") ;
				break ;
			case 964 :
				ShowIconFunc(itemSprite,headIconAtlas,"飞鱼") ;
				break ;
			case 965 :
				ShowIconFunc(itemSprite,headIconAtlas,"绿影") ;
				break ;
			case 966 :
				ShowIconFunc(itemSprite,headIconAtlas,"战歌") ;
				break ;
			case 967 :
				ShowIconFunc(itemSprite,headIconAtlas,"自由之翼") ;
				break ;
			case 968 :
				ShowIconFunc(itemSprite,headIconAtlas,"雷鹰") ;	
				break ;
		}
	}
	
	private void ShowIconFunc(UISprite itemSprite, UIAtlas itemAtlas, string itemSpriteName)
	{
		// The atlas is set first so the sprite name resolves inside the new atlas.
		itemSprite.atlas = itemAtlas ;
		itemSprite.spriteName = itemSpriteName ;
	}
	
	//-----------------------point click button--------------------------//
	

	
	public void OnClickBuy()
	{
		// Proceeds only when no other SelectView click is in progress. Setting Back then blocks
		// further clicks until OnBuy resets it.
		if(!(SelectView.instance.clickType==SelectViewClickType.None)) return;
		if(!isButtonCanPress)	return;
		SelectView.instance.clickType = SelectViewClickType.Back;
		// When ContinueTry returns false, no purchase starts and clickType stays Back.
		if(TrySystem.instance.ContinueTry())
		{
			//继续购买
			BuyItem ();
		}
	}
	
	/// <summary>
	/// OnClickBuy checks this flag and OnBuy sets it to true.
	/// </summary>
	private bool isButtonCanPress = true ;
	
	public void BuyItem () {
		int _itemId = itemId ;
		// Buys one unit, priced by CheckItem from the item's tag.
		SDKBuy.instance.ItemBuy(_itemId,1,CheckItem(_itemId),OnBuy,PayPos.BUYTRYADVANCEVIEW);
	}
	
	private int CheckItem (int _itemId) {
		int _price;
		// Tags are checked in the order avatar, snowboard, weapon, and the level-1 price is
		// returned. An item with none of these tags gives -1.
		if(DataItemCenter.CheckItemTag(_itemId, "avatar"))
		{
			_price = DataCenter.GetDataRoleLevel(_itemId, 1).price ;
			return _price ;
		}
		else if (DataItemCenter.CheckItemTag(_itemId, "snowboard"))
		{
			_price = DataCenter.GetDataSnowboardLevel(_itemId, 1).price ;
			return _price ;
		}
		else if (DataItemCenter.CheckItemTag(_itemId, "weapon"))
		{
			_price = DataCenter.GetDataWeaponLevel(_itemId, 1).price ;
			return _price ;
		}
		return -1 ;
	}
	
	/// <summary>
	/// 购买回调函数
	/// </summary>
	
	public void OnBuy (bool _isSucceed) {
		if(_isSucceed)
		{
			// Sets the owned count to 1. The tip reuses the name already shown in nameLable.
			DataItemCenter.SetItemCount(itemId, 1) ;
			string _tempTxt = "恭喜您获得:" + nameLable.text + "×1" ;
			UIManager.instance.ShowAlertTip(_tempTxt) ;
			isBuySucceed = true ;
			// Ends the trial once the item is owned.
			TrySystem.instance.StopTry() ;
		}
		isButtonCanPress = true ;
		// Runs on success and failure, releasing the lock taken in OnClickBuy.
		SelectView.instance.clickType = SelectViewClickType.None ;
	}
	
	protected override void HideTweenEnd()
	{
		base.HideTweenEnd() ;
		// Once the hide tween finishes, the view is closed through UIManager.
		UIManager.CloseView("TryAdvanceView") ;
	}
	
	protected override void HideTween()
	{
		base.HideTween();
	}
	
	/// <summary>
	/// 购买是否成功 ;
	/// </summary>
	private bool _isBuySucceed = false ;
	
	/// <summary>
	/// Set to true by OnBuy after a successful purchase.
	/// </summary>
	private bool isBuySucceed
	{
		get{
			return _isBuySucceed ;	
		}
		set{
			_isBuySucceed = value ;	
		}
	}
	
	public void TrySystemClosePanel()
	{
		ClosePanel() ;
	}
	
	///-------关闭界面方法 ;
	public void ClosePanel()
	{
		// Unsubscribes before closing, so TrySystem does not call back into a closed view.
		TrySystem.instance.CloseTryHandleEvent -= TrySystemClosePanel;
		UIManager.CloseView("TryAdvanceView") ;
	}
	
	//-----------显示 RmbLable
	private void ShowRmbLable()
	{
		int _itemId = TrySystem.instance.GetTryItem() ;
		CheckShowAdvanceLable(_itemId) ;
		
		UILocalData.SetPayButton(ButtonType.永久获得, buyButtonLableSprite, null) ;
	}
	
	/// <summary>
	/// Goes from the item's record through level1Id to the level record. That record's price field
	/// is used as a pay config id for the button text.
	/// </summary>
	private void CheckShowAdvanceLable (int _itemId) {
		int _levelId ;
		if(DataItemCenter.CheckItemTag(_itemId, "avatar"))
		{
			_levelId = DataCenter.GetDataRole(_itemId).level1Id ;
			int _dataId = DataCenter.GetDataRoleLevel(_levelId).price ;
			CheckPayType(_dataId) ;
		}
		else if (DataItemCenter.CheckItemTag(_itemId, "snowboard"))
		{
			_levelId = DataCenter.GetDataSnowboard(_itemId).level1Id ;
			int _dataId = DataCenter.GetDataSnowboardLevel(_levelId).price ;
			CheckPayType(_dataId) ;
		}
		else if (DataItemCenter.CheckItemTag(_itemId, "weapon"))
		{
			_levelId = DataCenter.GetDataWeapon(_itemId).level1Id ;
			int _dataId = DataCenter.GetDataWeaponLevel(_levelId).price ;
			CheckPayType(_dataId) ;	
		}
	}
	
	/// <summary>
	/// Writes the text for the first currency with a positive price, checked in the order coin,
	/// diamond, fragment, money. If none is positive, the label is left unchanged.
	/// </summary>
	private void CheckPayType(int _priceId)
	{
		PayConfigItem _payConfig = PayConfigManager.getPayConfig(_priceId) ;
		if(_payConfig.priceInCoin > 0)
		{
			UILocalData.SetButtonAdvanceTxt(buyRmbLable, _payConfig.priceInCoin, "购买需要{0}金币", true) ;	
		}
		else if(_payConfig.priceInDiamond > 0)
		{
			UILocalData.SetButtonAdvanceTxt(buyRmbLable, _payConfig.priceInDiamond, "购买需要{0}钻石", true) ;	
		}
		else if(_payConfig.priceInFragment > 0)
		{
			UILocalData.SetButtonAdvanceTxt(buyRmbLable, _payConfig.priceInFragment, "购买需要{0}碎片", true) ;	
		}
		else if(_payConfig.priceInMoney > 0)
		{
			UILocalData.SetButtonAdvanceTxt(buyRmbLable, _payConfig.priceInMoney, "购买需要{0}元", true) ;	
		}
		
	}
}
