/*
 * Keeps static UI state shared across screens, a per-id fragment counter, and the logic that
 * decides how prices and buy buttons are shown for the channel value returned by GetShowKindWay.
 * The price flow runs in a fixed order. ShowPayKind stores the caller's widgets in static fields,
 * CheckIsFragment and SetPayKindSprite choose payType from the price item, SetPayCount writes the
 * amount, and ClearPayKind drops most of the references. SetPayButton sends a ButtonType to one
 * Check*Button helper, which writes the shared buttonName; the name is applied to a label or
 * sprite and then reset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameData;


/// <summary>
/// Every member here except Start is static, so the values are shared by all instances and by code
/// that never touches a component. Start is empty.
/// </summary>
public class UILocalData : MonoBehaviour {
	public static bool menuViewFromStupup = true;
    public static int levelViewStarId = -1;
    public static int preGuanQia = -1;
    public static int preStars = 0;
    public static int roleId = 0;   
    public static int snowBoardId = 0;
    public static int petId = 0;
    public static int upGradeType = 1;

    public static int curLevel = -1;
    public static int curVipLevel = 1;

    public static bool isOnesFirstPlay = true;

    public static string showInDontGetPanel = "即将来临，敬请期待！";
    public static bool isTryFree = false;
    public static int TryItemId = -1;

	public static int lastSelectPanel = 1;

	public static bool initTencentAD = true;

	public static bool login360 = false;

	public const int weaponClassLevel = 2;
	public static bool randomRole = false;
	public static bool randomSnowboard = false;
	public static bool randomWeapon = false;
	public static bool oneKeyOverViewShowBuyWeapon = true;

	//buyStarPanel 按钮
	public static int buyStarPanelPayIdNum = 0;

	//转盘
	public static int bigWheelTempCount = 0;
	public static int bigWheelMaxCount = -1;

	public const string OilGiftName = "freeGift";
	public const string SpeedGiftName = "freeGift";
	public const string TimeGiftName = "freeGift";
	public const string LittleGiftName = "freeGift";

	public const int HuaFeiSurplusTimes = 2;

	public static string isAutoPush = "假";

	//设置当前关卡当前分页的index
	public static int[] curSelectViewPanel = new int[3] {-1, -1, -1};
	/// <summary>
	/// Starts at -1 in each of its three slots and pairs by index with curSelectViewPanel.
	/// </summary>
	public static int[] curSelectViewIndex = new int[3] {-1, -1, -1};

	public static string LevelWord;
	/// <summary>
	/// The getter maps digits "0" to "4" and the letters D, C, B, A, S to the same letter, so "2"
	/// and "B" both read as "B". Any other stored value, null included, reads as "W". The setter
	/// stores the raw value without mapping it.
	/// </summary>
	public static string levelWord {
		get {
			switch(LevelWord) {
			case "0":
			case "D":
				return "D";
			case "1":
			case "C":
				return "C";
			case "2":
			case "B":
				return "B";
			case "3":
			case "A":
				return "A";
			case "4":
			case "S":
				return "S";
			default:
				return "W";
			}
		}
		set {
			LevelWord = value;
		}
	}

	//碎片
	private static Dictionary<int, int> fragmentDic = new Dictionary<int, int>();//key:fragmentId value:fragmentCount

	//角标
	public static bool isCornerSpriteShow 
	{
		// Reads true for any nonzero discount, negative values included, and false only when
		// GetSelectViewDiscount returns exactly 0.
		get {
			if (DataItemCenter.GetSelectViewDiscount() == 0)
				return false;
			return true;
		}
	}

	private void Start () {
	}

	public const string cupCardSpriteName = "Cup_Word";

	/*按钮文字*/
	public const string evolutionDscTxt = "进阶需要{0}元";
	public const string oneKeyDscTxt = "一键满级需要{0}元";
	public const string buyDscTxt = "购买需要{0}元";
	public const string upgradeDscTxt = "升级需要{0}元";//		升级界面
	public const string fragmentDscTxt = "购买当前碎片需要{0}元";
	public const string coinDscTxt = "购买需要{0}金币";
	public const string diamondDscTxt = "购买需要{0}钻石";
	public const string needFragmentDscTxt = "购买需要{0}钻石";
	public const string firstGiftDscTxt = "首充大礼包需要{0}元";
	public const string VIPDscTxt = "下一级VIP需要{0}元";
	public const string giftDscTxt = "购买当前礼包需要{0}元";

	public const string buyButtonNameShowAll = "goumai";
	public const string buyButtonNameCloseAll = "goumai";
	public const string getSoonShowAll = "goumaitihuan";
	public const string getSoonCloseAll = "lijilingqu";
	public const string levelMaxButtonNameShowAll = "yimanji";
	public const string levelMaxButtonNameCloseAll = "yimanji";
	public const string upgradeButtonNameShowAll = "upgrade_word";//升级界面
	public const string upgradeButtonNameCloseAll = "upgrade_word";
	public const string oneKeyUpgradeButtonNameShowAll = "OneKeyWord";
	public const string oneKeyUpgradeButtonNameCloseAll = "OneKeyWord";
	public const string evolutionButtonNameShowAll = "EvolutionGreen";
	public const string evolutionButtonNameCloseAll = "EvolutionGreen";
	public const string foreverButtonNameShowAll = "立即购买";
	public const string foreverButtonNameCloseAll = "永久拥有";
	public const string enjoySpecialShowAll = "goumaitihuan";
	public const string enjoySpecialCloseAll = "xiangshoutequan";
	public const string haveBeenGetShowAll = "yilingqu";
	public const string haveBeenGetCloseAll = "yilingqu";
	public const string getAllRewardShowAll = "goumaitihuan";
	public const string getAllRewardCloseAll = "GetAll";
	public const string getOpportunityShowAll = "goumaitihuan";
	public const string getOpportunityCloseAll = "GetAll";

	/// <summary>
	/// The indexer assignment adds the id with a count of 0 when it is absent, so this never throws
	/// for an unknown id.
	/// </summary>
	public static void ClearFragment(int _fragmentId) {
		fragmentDic[_fragmentId] = 0;
	}
	
	/// <summary>
	/// Reads without removing. A stored negative count is reported as 0. An unknown id is inserted
	/// with 0, so a later SetNewFragment adds onto a real entry.
	/// </summary>
	public static int GetNewFragment(int _fragmentId) {//获取碎片 但不删除内存里的碎片
		int _fragCount;
		if (fragmentDic.TryGetValue (_fragmentId, out _fragCount)) {
			if (_fragCount < 0) {
				return 0;
			}
			else {
				return _fragCount;
			}
		}
		else {
			fragmentDic.Add(_fragmentId, 0);
			return 0;
		}
	}
	
	/// <summary>
	/// Adds to the stored count instead of replacing it, and a negative _count subtracts. Example:
	/// stored 3, called with 2, gives 5. Stored 3, called with -5, gives -2, which GetNewFragment
	/// then reports as 0 and GetAllFragmentSum skips.
	/// </summary>
	public static void SetNewFragment(int _fragmentId, int _count) {//添加碎片
		int _fragCount;
		if (fragmentDic.TryGetValue (_fragmentId, out _fragCount)) {
			fragmentDic[_fragmentId]= _fragCount + _count;
		}
		else {
			fragmentDic.Add(_fragmentId, _count);
		}
	}

	/// <summary>
	/// Adds only positive counts, so entries driven below zero do not reduce the total. An empty
	/// dictionary gives 0.
	/// </summary>
	public static int GetAllFragmentSum() {
		int _sum = 0;
		foreach (int _count in fragmentDic.Values) {
			if(_count > 0)
				_sum += _count;
		}
		return _sum;
	}

	//显示克敌棋先
	public static bool Is_DianXin_Way () {//因为从外网下载时 删除DianXin  是正常的
		// Each comparison calls GetShowKindWay again, and every call re-queries the SDK checks.
		// Only 电信 and 悠悠村 return true; the 全是坑 branch returns the same false as the final else.
		if (GetShowKindWay () == QuDao.全是坑) 
			return false;
		else if (GetShowKindWay () == QuDao.电信 || GetShowKindWay () == QuDao.悠悠村) 
			return true;
		else 
			return false;
	}

	//是否是话费
	public static bool SkipGiftFreePayment () {
		// When IsCX reports true the answer is false whatever the card is. Otherwise the result is
		// isCTCard.
		if (AldeniaManager.instance.aldeniaSDK.IsCX ()) {//在计费的情况
			return false;
		}
		else return PaymentManager.instance.paymentSdk.isCTCard ();
	}

	#region 购买_显示

	/// <summary>
	/// The checks run in a fixed priority and the first match wins. If both IsCU and IsCM are true,
	/// 联通 is returned. A PayChannel value of 12 is checked only after all four SDK checks fail.
	/// Nothing is cached, so each call asks again.
	/// </summary>
	public static QuDao Get_YunYingShang () {
		if (PaymentManager.instance.paymentSdk.isCTCard ()) {
			return QuDao.电信;
		}
		else if(AldeniaManager.instance.aldeniaSDK.IsCU()){
			return QuDao.联通;
		}
		else if(AldeniaManager.instance.aldeniaSDK.IsCM()){
			return QuDao.移动;
		}
		else if(AldeniaManager.instance.aldeniaSDK.IsCMMM()){
			return QuDao.移动MM;
		}
		else if (GameDataManager.getVali (G_DataType.PayChannel, false) == 12) {
			return QuDao.悠悠村;
		}
		else {
			// This is the fallback when no check above matched. A price-show value of 0 gives 全是坑,
			// and any other value, negatives included, gives 全正规.
			if (GetDataFromServer () == 0) 
				return QuDao.全是坑;
			else 
				return QuDao.全正规;
		}
	}

	//从服务器获取数据
	private static int GetDataFromServer () {
		// Returns DataItemCenter.GetPriceShow() unchanged. Get_YunYingShang treats 0 as the hidden
		// case.
		int _isShow = DataItemCenter.GetPriceShow ();
		return _isShow;
	}


	//显示那种类别--发给出力的人员的
	public static QuDao GetShowKindWay () {//发给别人的接口
		// A pass-through to Get_YunYingShang. Every display decision in the class goes through
		// this call, so changing the mapping here changes all of them.
		return Get_YunYingShang ();
	}

	//购买物品显示形势
	private static UISprite payKindSprite = null;
	/// <summary>
	/// These widget fields are filled by ShowPayKind and read by the private helpers during that
	/// one call. ClearPayKind nulls most of them afterwards.
	/// </summary>
	private static UINum numSprite = null;
	private static UILabel numLable = null;
	private static PayConfigItem price = null;
	private static UINum fragmentNumSprite = null;
	private static UILabel fragmentNumLable = null;
	private static GameObject xieGang = null;
	/// <summary>
	/// Unlike the other widget references, rmbLable survives between calls. Each ShowPayKind
	/// overload hides the label left by the previous call before replacing or dropping it.
	/// </summary>
	private static UILabel rmbLable = null;
	private static string rmbDsc = "";
	/// <summary>
	/// Set by CheckIsFragment and kept after ClearPayKind. The next ClearFragment() reads it to
	/// know whether the stored fragment widgets must be hidden.
	/// </summary>
	private static bool isFragment = false;

	public static string rmbDscTxt = "支付当前需要{0}元";
	/// <summary>
	/// Uses 0 for none chosen, 1 for diamond, 2 for coin, 3 for fragment and 4 for money.
	/// SetPayKindSprite writes it, SetPayCount reads it, and ClearPayKind resets it to 0.
	/// </summary>
	private static int payType = 0;

	/// <summary>
	/// Caches the sprite names read from DataItemCenter by the diamondSpriteName and coinSpriteName
	/// getters.
	/// </summary>
	private static string _diamondSpriteName = "";
	private static string _coinSpriteName = "";

	/// <summary>
	/// Leaves the fragment widgets, xieGang, rmbLable and isFragment in place, so the next
	/// ClearFragment() can still hide what this call showed.
	/// </summary>
	private static void ClearPayKind () {
		payKindSprite = null;
		numSprite = null;
		numLable = null;
		price = null;
		payType = 0;
	}

	/// <summary>
	/// Resets only the format text. The stored rmbLable is kept so a later ShowPayKind can hide it.
	/// </summary>
	private static void ClearPayRmb () {
		rmbDsc = "";
	}

	/// <summary>
	/// Shows the pay kind.一键满级调用
	/// </summary>
	/// <param name="_priceId">Price identifier.</param>
	/// <param name="_payKindSprite">Pay kind sprite.</param>
	/// <param name="_numSprite">Number sprite.</param>
	/// <param name="_numLable">Number lable.</param>
	/// <param name="_fragmentNumSprite">Fragment number sprite.</param>
	/// <param name="_fragmentNumLable">Fragment number lable.</param>
	/// <param name="_xieGang">X gang.</param>
	public static void ShowPayKind (PayConfigItem _priceId, UISprite _payKindSprite, UINum _numSprite = null, UILabel _numLable = null
	                                ,UINum _fragmentNumSprite = null, UILabel _fragmentNumLable = null, GameObject _xieGang = null) {
		// Runs before the new widgets are stored, because it hides the fragment widgets kept from
		// the previous call through the old references.
		ClearFragment ();
		payKindSprite = _payKindSprite;
		numSprite = _numSprite;
		numLable = _numLable;
		fragmentNumSprite = _fragmentNumSprite;
		fragmentNumLable = _fragmentNumLable;
		xieGang = _xieGang;
		price = _priceId;
		// Must follow the assignments above, since it reads price and the fragment widgets that
		// were just stored.
		CheckIsFragment ();
		// Hides any label left by the RMB overload, so an older money text does not stay visible
		// next to the new icon price.
		if (rmbLable != null) {
			rmbLable.gameObject.SetActive(false);
			rmbLable = null;
		}
		// SetPayKindSprite has to come first because it sets payType, which SetPayCount switches
		// on. ClearPayKind runs last, once both are done.
		SetPayKindSprite (price);
		SetPayCount ();
		ClearPayKind ();
	}
	
	/// <summary>
	/// Shows the price as money text only. The icon and the number widgets are hidden, and the
	/// label is filled by SetRmbLable. The new label is kept in rmbLable so the next ShowPayKind
	/// call hides it.
	/// </summary>
	public static void ShowPayKind (PayConfigItem _priceId, UISprite _payKindSprite, UILabel _rmbLable, string _rmbDsc, UINum _numSprite = null, UILabel _numLable = null) {
		ClearFragment ();
		if (rmbLable != null) {
			rmbLable.gameObject.SetActive(false);
			rmbLable = null;
		}
		rmbLable = _rmbLable;
		rmbDsc = _rmbDsc;
		price = _priceId;
		_payKindSprite.gameObject.SetActive (false);
		if(_numSprite != null) _numSprite.gameObject.SetActive (false);
		if(_numLable != null) _numLable.gameObject.SetActive (false);
		SetRmbLable ();
		// Runs after SetRmbLable, which formats with rmbDsc.
		ClearPayRmb();
	}

	/// <summary>
	/// Closes the pay kind。一键满级不显示
	/// </summary>
	/// <param name="_payKindSprite">Pay kind sprite.</param>
	/// <param name="_numSprite">Number sprite.</param>
	/// <param name="_numLable">Number lable.</param>
	/// <param name="_rmbLable">Rmb lable.</param>
	/// <param name="_fragmentSprite">Fragment sprite.</param>
	/// <param name="_fragmentLable">Fragment lable.</param>
	/// <param name="_xieGang">X gang.</param>
	/// <param name="_dscLable1">Dsc lable1.</param>
	/// <param name="_dscLable2">Dsc lable2.</param>
	/// <param name="_dscLable3">Dsc lable3.</param>
	public static void ClosePayKind (UISprite _payKindSprite, UINum _numSprite = null, UILabel _numLable = null
	                                 				, UILabel _rmbLable = null, UINum _fragmentSprite = null, UILabel _fragmentLable = null, GameObject _xieGang = null
	                                 				, UILabel _dscLable1 = null, UILabel _dscLable2 = null, UILabel _dscLable3 = null) {
		// Hides each widget that is passed and skips null arguments. No static field is read or
		// changed here, so a later ShowPayKind may still hide stored widgets on its own.
		if(_payKindSprite != null) {
			_payKindSprite.gameObject.SetActive(false);
		}
		if(_numSprite != null) {
			_numSprite.gameObject.SetActive(false);
		}
		if(_numLable != null) {
			_numLable.gameObject.SetActive(false);
		}
		if(_rmbLable != null) {
			_rmbLable.gameObject.SetActive(false);
		}
		if(_fragmentSprite != null) {
			_fragmentSprite.gameObject.SetActive(false);
		}
		if(_fragmentLable != null) {
			_fragmentLable.gameObject.SetActive(false);
		}
		if(_xieGang != null) {
			_xieGang.SetActive(false);
		}
		if(_dscLable1 != null) {
			_dscLable1.gameObject.SetActive(false);
		}
		if(_dscLable2 != null) {
			_dscLable2.gameObject.SetActive(false);
		}
		if(_dscLable3 != null) {
			_dscLable3.gameObject.SetActive(false);
		}
	}

	private static void CheckShowPayKind () {
		// Only 全正规 and 全是坑 change visibility. Every other channel leaves the widgets as they are.
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			ShowAll();
			break;
		case QuDao.全是坑:
			CloseAll();
			break;
		default:

			break;
		}
	}

	/// <summary>
	/// Turns on every stored widget that is not null. Fields already cleared by ClearPayKind are
	/// skipped.
	/// </summary>
	private static void ShowAll () {
		if(payKindSprite != null) {
			payKindSprite.gameObject.SetActive(true);
		}
		if(numSprite != null) {
			numSprite.gameObject.SetActive(true);
		}
		if(numLable != null) {
			numLable.gameObject.SetActive(true);
		}
		if(fragmentNumSprite != null) {
			fragmentNumSprite.gameObject.SetActive(true);
		}
		if(fragmentNumLable != null) {
			fragmentNumLable.gameObject.SetActive(true);
		}
		if(xieGang != null) {
			xieGang.gameObject.SetActive (true);
		}
		if(rmbLable != null) {
			rmbLable.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Mirrors ShowAll and turns each stored non-null widget off.
	/// </summary>
	private static void CloseAll () {
		if(payKindSprite != null) {
			payKindSprite.gameObject.SetActive(false);
		}
		if(numSprite != null) {
			numSprite.gameObject.SetActive(false);
		}
		if(numLable != null) {
			numLable.gameObject.SetActive(false);
		}
		if(fragmentNumSprite != null) {
			fragmentNumSprite.gameObject.SetActive(false);
		}
		if(fragmentNumLable != null) {
			fragmentNumLable.gameObject.SetActive(false);
		}
		if(xieGang != null) {
			xieGang.gameObject.SetActive (false);
		}
		if(rmbLable != null) {
			rmbLable.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Activates the same widgets as ShowAll but is declared as an instance method.
	/// </summary>
	private void ShowCU () {
		if(payKindSprite != null) {
			payKindSprite.gameObject.SetActive(true);
		}
		if(numSprite != null) {
			numSprite.gameObject.SetActive(true);
		}
		if(numLable != null) {
			numLable.gameObject.SetActive(true);
		}
		if(fragmentNumSprite != null) {
			fragmentNumSprite.gameObject.SetActive(true);
		}
		if(fragmentNumLable != null) {
			fragmentNumLable.gameObject.SetActive(true);
		}
		if(xieGang != null) {
			xieGang.gameObject.SetActive (true);
		}
		if(rmbLable != null) {
			rmbLable.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Writes the price field chosen by payType; a payType of 0 writes nothing. When the price
	/// needs fragments, the owned count of buyInFragmentId also goes into the fragment widgets.
	/// Example: priceInCoin 100 and priceInFragment 5 give a coin icon showing 100, plus the owned
	/// fragment count.
	/// </summary>
	private static void SetPayCount () {
		switch (payType) {
		case 1:
			SetPayCount(price.priceInDiamond, numSprite, numLable);
			break;
		case 2:
			SetPayCount(price.priceInCoin, numSprite, numLable);
			break;
		case 3:
			SetPayCount(price.priceInFragment, numSprite, numLable);
			break;
		case 4:
			SetPayCount(price.priceInMoney, numSprite, numLable);
			break;
		}

		if (isFragment) {
			int _count = DataItemCenter.GetItemCount(price.buyInFragmentId);
			SetPayCount(_count, fragmentNumSprite, fragmentNumLable);
		}
	}

	/// <summary>
	/// The sprite takes precedence when both widgets are given; the label is used only when the
	/// sprite is null. The cast truncates toward zero, so 9.9 shows as 9.
	/// </summary>
	private static void SetPayCount (float _count, UINum _numSprite = null, UILabel _numLable = null) {
		if (_numSprite != null) {
			_numSprite.gameObject.SetActive(true);
			_numSprite.SetValue((int)_count);
		}
		else {
			_numLable.gameObject.SetActive(true);
			_numLable.text = ((int)_count).ToString();
		}
	}

	/// <summary>
	/// Checks coin, then diamond, then fragment, then money, and the first positive field decides
	/// the icon and payType. Example: priceInCoin 0 and priceInDiamond 50 give the diamond sprite
	/// and payType 1. When no field is positive, payType stays 0 and the icon is left untouched.
	/// </summary>
	private static void SetPayKindSprite (PayConfigItem _payItem) {
		if (_payItem.priceInCoin > 0) {
			payKindSprite.gameObject.SetActive(true);
			payKindSprite.spriteName = coinSpriteName;
			payType = 2;
		}
		else if (_payItem.priceInDiamond > 0) {
			payKindSprite.gameObject.SetActive(true);
			payKindSprite.spriteName = diamondSpriteName;
			payType = 1;
		}
		else if (_payItem.priceInFragment > 0) {
			payKindSprite.gameObject.SetActive(true);
			// A fragment price uses the item sprite of the fragment it is paid in, not a fixed
			// currency icon.
			string _spriteName = DataItemCenter.GetItem(_payItem.buyInFragmentId).spriteName;
			payKindSprite.spriteName = _spriteName;
			payType = 3;
		}
		else if (_payItem.priceInMoney > 0) {
			payKindSprite.gameObject.SetActive(true);
			payKindSprite.spriteName = rmbSpriteName;
			payType = 4;
		}
	}

	/// <summary>
	/// Only sets isFragment to true and never back to false; ClearFragment() resets it. It shows
	/// the separator and the fragment label, and shows the fragment sprite only when no label was
	/// given.
	/// </summary>
	private static void CheckIsFragment () {
		if (price.priceInFragment > 0) {
			isFragment = true;
		} 
		else {
			return;
		}
		if(xieGang != null) {
			xieGang.SetActive (true);
		}
		if (fragmentNumLable != null) {
			fragmentNumLable.gameObject.SetActive(true);
		}
		else {
			fragmentNumSprite.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Acts only when the previous call priced in fragments. It clears the flag and hides the
	/// stored separator and fragment widgets, whichever are non-null.
	/// </summary>
	private static void ClearFragment () {
		if (isFragment) {
			isFragment = false;
		}
		else {
			return;
		}
		if(xieGang != null) {
			xieGang.SetActive (false);
		}
		if(fragmentNumLable != null) {
			fragmentNumLable.gameObject.SetActive(false);
		}
		if(fragmentNumSprite != null) {
			fragmentNumSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Looks up item 1's sprite name on first read and reuses the cached value after that.
	/// </summary>
	private static string diamondSpriteName {
		get {
			if (_diamondSpriteName == "") {
				_diamondSpriteName = DataItemCenter.GetItem (1).spriteName;
			}
			return _diamondSpriteName;
		}
	}

	/// <summary>
	/// Looks up item 2's sprite name on first read and reuses the cached value after that, as
	/// diamondSpriteName does.
	/// </summary>
	private static string coinSpriteName {
		get {
			if (_coinSpriteName == "") {
				_coinSpriteName = DataItemCenter.GetItem (2).spriteName;
			}
			return _coinSpriteName;
		}
	}

	/// <summary>
	/// Returns early when no label is stored or the channel is 全是坑, which leaves the label in its
	/// current state. Otherwise it fills rmbDsc with priceInMoney; rmbDscTxt with 6 gives
	/// "支付当前需要6元".
	/// </summary>
	private static void SetRmbLable () {
		if (rmbLable == null)
			return;
		switch (GetShowKindWay ()) {
		case QuDao.全是坑:
			return;
		default:
			break;
		}
		
		rmbLable.text = String.Format (rmbDsc, price.priceInMoney);
		rmbLable.gameObject.SetActive(true);
	}

	private static string rmbSpriteName = "";

	#endregion

	#region 按钮文字
	/*按钮文字*/
	public static string buttonName = "";
	/// <summary>
	/// Hides the label when isShow is false, when the channel is 全是坑 and for any unlisted channel.
	/// Every other channel shows _dsc formatted with the price, so evolutionDscTxt with 12 gives
	/// "进阶需要12元".
	/// </summary>
	public static void SetButtonAdvanceTxt (UILabel _dscLable, float _priceCount = 0, string _dsc = "", bool isShow = true) {
		if (!isShow) {
			_dscLable.gameObject.SetActive (false);
			return;
		}
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			_dscLable.gameObject.SetActive (true);
			_dscLable.text = String.Format (_dsc, _priceCount);
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			_dscLable.gameObject.SetActive (true);
			_dscLable.text = String.Format (_dsc, _priceCount);
			break;
		case QuDao.联通:
			_dscLable.gameObject.SetActive (true);
			_dscLable.text = String.Format (_dsc, _priceCount);
			break;
		case QuDao.移动:
			_dscLable.gameObject.SetActive (true);
			_dscLable.text = String.Format (_dsc, _priceCount);
			break;
		case QuDao.移动MM:
			_dscLable.gameObject.SetActive (true);
			_dscLable.text = String.Format (_dsc, _priceCount);
			break;
		case QuDao.全是坑:
			_dscLable.gameObject.SetActive (false);
			break;
		default:
			_dscLable.gameObject.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// The helper sets buttonName first. It is written to the label text when a label is given,
	/// otherwise to the sprite name. buttonName is then reset so the next call cannot reuse it.
	/// </summary>
	public static void SetPayButton (ButtonType _buttonType, UILabel _buttonLable = null, UISprite _buttonSprite = null) {
		switch (_buttonType) {
		case ButtonType.购买:
			CheckBuyButton();
			break;
		case ButtonType.立即领取:
			CheckGetSoonButton();
			break;
		case ButtonType.已满级:
			CheckLevelMaxButton();
			break;
		case ButtonType.升级://     升级界面
			CheckUpgradeButton();
			break;
		case ButtonType.一键满级:
			CheckOneKeyUpgradeButton();
			break;
		case ButtonType.进阶:
			CheckEvolutionButton();
			break;
		case ButtonType.永久获得:
			CheckForeverButton ();
			break;
		case ButtonType.享受特权:
			CheckEnjoyButton();
			break;
		case ButtonType.已领取:
			CheckHaveBeenGetButton();
			break;
		case ButtonType.全部领取:
			CheckGetAllRewardButton();
			break;
		case ButtonType.把握机会:
			CheckGetOpportunityButton();
			break;
		default:
			
			break;
		}
		if (_buttonLable != null) {
			_buttonLable.text = buttonName;
		}
		else {
			_buttonSprite.spriteName = buttonName;
		}
		buttonName = "";
	}

	/// <summary>
	/// Every channel maps to the same constant, so the channel does not change this button.
	/// </summary>
	private static void CheckBuyButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = buyButtonNameShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = buyButtonNameShowAll;
			break;
		case QuDao.联通:
			buttonName = buyButtonNameShowAll;
			break;
		case QuDao.移动:
			buttonName = buyButtonNameShowAll;
			break;
		case QuDao.移动MM:
			buttonName = buyButtonNameShowAll;
			break;
		case QuDao.全是坑:
			buttonName = buyButtonNameShowAll;
			break;
		default:
			buttonName = buyButtonNameShowAll;
			break;
		}
	}

	/// <summary>
	/// 全是坑 and unlisted channels get the CloseAll name; every other channel gets the ShowAll name.
	/// </summary>
	private static void CheckGetSoonButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = getSoonShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = getSoonShowAll;
			break;
		case QuDao.联通:
			buttonName = getSoonShowAll;
			break;
		case QuDao.移动:
			buttonName = getSoonShowAll;
			break;
		case QuDao.移动MM:
			buttonName = getSoonShowAll;
			break;
		case QuDao.全是坑:
			buttonName = getSoonCloseAll;
			break;
		default:
			buttonName = getSoonCloseAll;
			break;
		}
	}

	/// <summary>
	/// Every branch assigns levelMaxButtonNameShowAll, so the result does not depend on the
	/// channel.
	/// </summary>
	private static void CheckLevelMaxButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = levelMaxButtonNameShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = levelMaxButtonNameShowAll;
			break;
		case QuDao.联通:
			buttonName = levelMaxButtonNameShowAll;
			break;
		case QuDao.移动:
			buttonName = levelMaxButtonNameShowAll;
			break;
		case QuDao.移动MM:
			buttonName = levelMaxButtonNameShowAll;
			break;
		case QuDao.全是坑:
			buttonName = levelMaxButtonNameShowAll;
			break;
		default:
			buttonName = levelMaxButtonNameShowAll;
			break;
		}
	}

	/// <summary>
	/// Every branch assigns upgradeButtonNameShowAll, so the result does not depend on the channel.
	/// </summary>
	private static void CheckUpgradeButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = upgradeButtonNameShowAll;//      升级界面
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = upgradeButtonNameShowAll;
			break;
		case QuDao.联通:
			buttonName = upgradeButtonNameShowAll;
			break;
		case QuDao.移动:
			buttonName = upgradeButtonNameShowAll;
			break;
		case QuDao.移动MM:
			buttonName = upgradeButtonNameShowAll;
			break;
		case QuDao.全是坑:
			buttonName = upgradeButtonNameShowAll;
			break;
		default:
			buttonName = upgradeButtonNameShowAll;
			break;
		}
	}

	/// <summary>
	/// Every branch assigns oneKeyUpgradeButtonNameShowAll, so the result does not depend on the
	/// channel.
	/// </summary>
	private static void CheckOneKeyUpgradeButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = oneKeyUpgradeButtonNameShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = oneKeyUpgradeButtonNameShowAll;
			break;
		case QuDao.联通:
			buttonName = oneKeyUpgradeButtonNameShowAll;
			break;
		case QuDao.移动:
			buttonName = oneKeyUpgradeButtonNameShowAll;
			break;
		case QuDao.移动MM:
			buttonName = oneKeyUpgradeButtonNameShowAll;
			break;
		case QuDao.全是坑:
			buttonName = oneKeyUpgradeButtonNameShowAll;
			break;
		default:
			buttonName = oneKeyUpgradeButtonNameShowAll;
			break;
		}
	}

	/// <summary>
	/// Every branch assigns evolutionButtonNameShowAll, so the result does not depend on the
	/// channel.
	/// </summary>
	private static void CheckEvolutionButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = evolutionButtonNameShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = evolutionButtonNameShowAll;
			break;
		case QuDao.联通:
			buttonName = evolutionButtonNameShowAll;
			break;
		case QuDao.移动:
			buttonName = evolutionButtonNameShowAll;
			break;
		case QuDao.移动MM:
			buttonName = evolutionButtonNameShowAll;
			break;
		case QuDao.全是坑:
			buttonName = evolutionButtonNameShowAll;
			break;
		default:
			buttonName = evolutionButtonNameShowAll;
			break;
		}
	}

	/// <summary>
	/// 全是坑 and unlisted channels get foreverButtonNameCloseAll, and listed channels get the ShowAll
	/// text. The two constants hold different values.
	/// </summary>
	private static void CheckForeverButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = foreverButtonNameShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = foreverButtonNameShowAll;
			break;
		case QuDao.联通:
			buttonName = foreverButtonNameShowAll;
			break;
		case QuDao.移动:
			buttonName = foreverButtonNameShowAll;
			break;
		case QuDao.移动MM:
			buttonName = foreverButtonNameShowAll;
			break;
		case QuDao.全是坑:
			buttonName = foreverButtonNameCloseAll;
			break;
		default:
			buttonName = foreverButtonNameCloseAll;
			break;
		}
	}

	/// <summary>
	/// 全是坑 and unlisted channels get enjoySpecialCloseAll; every other channel gets
	/// enjoySpecialShowAll.
	/// </summary>
	private static void CheckEnjoyButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = enjoySpecialShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = enjoySpecialShowAll;
			break;
		case QuDao.联通:
			buttonName = enjoySpecialShowAll;
			break;
		case QuDao.移动:
			buttonName = enjoySpecialShowAll;
			break;
		case QuDao.移动MM:
			buttonName = enjoySpecialShowAll;
			break;
		case QuDao.全是坑:
			buttonName = enjoySpecialCloseAll;
			break;
		default:
			buttonName = enjoySpecialCloseAll;
			break;
		}
	}

	/// <summary>
	/// Follows the same split as CheckEnjoyButton, but both constants hold the same value, so the
	/// shown name does not change.
	/// </summary>
	private static void CheckHaveBeenGetButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = haveBeenGetShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = haveBeenGetShowAll;
			break;
		case QuDao.联通:
			buttonName = haveBeenGetShowAll;
			break;
		case QuDao.移动:
			buttonName = haveBeenGetShowAll;
			break;
		case QuDao.移动MM:
			buttonName = haveBeenGetShowAll;
			break;
		case QuDao.全是坑:
			buttonName = haveBeenGetCloseAll;
			break;
		default:
			buttonName = haveBeenGetCloseAll;
			break;
		}
	}

	/// <summary>
	/// 全是坑 and unlisted channels get getAllRewardCloseAll; every other channel gets
	/// getAllRewardShowAll.
	/// </summary>
	private static void CheckGetAllRewardButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = getAllRewardShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = getAllRewardShowAll;
			break;
		case QuDao.联通:
			buttonName = getAllRewardShowAll;
			break;
		case QuDao.移动:
			buttonName = getAllRewardShowAll;
			break;
		case QuDao.移动MM:
			buttonName = getAllRewardShowAll;
			break;
		case QuDao.全是坑:
			buttonName = getAllRewardCloseAll;
			break;
		default:
			buttonName = getAllRewardCloseAll;
			break;
		}
	}

	/// <summary>
	/// Follows the same split as CheckGetAllRewardButton, and its two constants hold the same
	/// values as that pair.
	/// </summary>
	private static void CheckGetOpportunityButton () {
		switch (GetShowKindWay ()) {
		case QuDao.全正规:
			buttonName = getOpportunityShowAll;
			break;
		case QuDao.电信:
		case QuDao.悠悠村:
			buttonName = getOpportunityShowAll;
			break;
		case QuDao.联通:
			buttonName = getOpportunityShowAll;
			break;
		case QuDao.移动:
			buttonName = getOpportunityShowAll;
			break;
		case QuDao.移动MM:
			buttonName = getOpportunityShowAll;
			break;
		case QuDao.全是坑:
			buttonName = getOpportunityCloseAll;
			break;
		default:
			buttonName = getOpportunityCloseAll;
			break;
		}
	}

	#endregion
}
