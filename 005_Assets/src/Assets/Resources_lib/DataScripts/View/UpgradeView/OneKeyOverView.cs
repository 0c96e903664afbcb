/*
 * Drives a post-match upgrade screen for one role, snowboard or weapon item. The player can buy
 * one level, buy all levels up to 5 at once, or, for a weapon at level 5 with class level below 2,
 * buy the next weapon id at level 1. initView picks the panel from the item's tag and fills
 * m_item, sync_button sets prices and buttons, and RefreshButton updates the three tab buttons
 * using ids copied from EndFailView or EndVictoryView. Purchases go through SDKBuy.ItemBuy, whose
 * callbacks write the new level or item and rebuild the view. One isButtonCanPress flag gates
 * every click handler.
 */
using System;
using HuaXue.Trial;
using GameData;
using UnityEngine;

public class OneKeyOverView : BaseTweenView
{
	/// <summary>
	/// Key passed to UIManager.CloseView when this view closes.
	/// </summary>
	public const string keyView = "OneKeyOverView";
	/// <summary>
	/// Set in Awake, so it holds the most recently awakened instance.
	/// </summary>
	public static OneKeyOverView instance;
	public upgradeItem m_item;
	/// <summary>
	/// Id of the item on screen; onBuyEvolution increments it to move to the next weapon id.
	/// </summary>
	private int m_indexID;
	public GameObject m_button;
	public UISprite m_upgradeNum;
	public UISprite m_upgradeInfo;
	public GameObject m_upgrade;

	public UINum m_payNum;
	public UISprite m_payKind;
	public GameObject upgradeButton;
	public UISprite upgradeButtonInfo;
	public GameObject levelMaxButton;
	public UILabel rmbLable;
	public UILabel oneKeyUpgradeRmbLable;
	public UILabel upgradeRmbLable;

	public UISprite xieGang;
	public UINum myFragmentCount;

	/// <summary>
	/// Local position of m_payNum when the price is not in fragments; movePos is used for fragment
	/// prices (see SetCurShowPayKind).
	/// </summary>
	public Vector3 origenalPos;
	public Vector3 movePos;

	public int succeedPushId = -1;
	public int failPushId = -1;

	/// <summary>
	/// Turns true after any successful purchase and is not reset here; decides whether closing
	/// reports SucceedToBuy or FailToBuy.
	/// </summary>
	private bool isSucceed = false;
	/// <summary>
	/// Click gate: opened by ShowTweenEnd, closed by each accepted press, reopened by purchase
	/// callbacks, tab switches and GoOnView.
	/// </summary>
	private bool isButtonCanPress = false;

	/// <summary>
	/// Candidates for GetNeedBuyWeaponId when no weapon trial can start.
	/// </summary>
	public int[] weaponBuyIdList = new int[] {
1100, 
1103, 
1106, 
1109
	};

	public GameObject yellowEvoParticle;

	private void Awake()
	{
		OneKeyOverView.instance = this;
	}

	/// <summary>
	/// True while the player owns no weapon (set through RefreshButton); the weapon tab then opens
	/// the weapon buy view instead of the weapon panel.
	/// </summary>
	private bool isWeaponButtonPushWeaponBuyView = false;

	/// <summary>
	/// Copied from the end view in CheckId; after an evolution purchase it takes the new weapon id
	/// and is written back to the end view.
	/// </summary>
	public int weaponId = -1;
	public string canPressButtonSpriteNameRole;
	public string canPressButtonSpriteNameSnowboard;
	public string canPressButtonSpriteNameWeapon;
	public string openButtonSpriteNameRole;
	public string openButtonSpriteNameSnowboard;
	public string openButtonSpriteNameWeapon;
	private int roleId = -1;
	private int snowBoardId = -1;
	/// <summary>
	/// 1 is role, 2 is snowboard, 3 is weapon; -1 until initView first runs.
	/// </summary>
	private int curPanelId = -1;

	/// <summary>
	/// Fills m_item with the current and next level data, refreshes the price area, then the tabs.
	/// A nonzero _curPanel overrides the tag-derived panel and reopens presses; tab switches pass
	/// it, while purchase callbacks pass 0 and leave the flag as it is.
	/// </summary>
	public void initView(int id, int _curPanel = 0)
	{
		m_indexID = id;
		if (DataItemCenter.CheckItemTag(id, "avatar"))
		{
			curPanelId = 1;
			int itemLevel = DataItemCenter.GetItemLevel(m_indexID);
			// Level 5 is the last role level, so the next-level slot is null there; at level 3 the
			// item shows levels 3 and 4.
			m_item.initRoleItem(UpgradeView.GetRoleLevel(id, DataItemCenter.GetItemLevel(m_indexID)), (itemLevel != 5) ? UpgradeView.GetRoleLevel(id, itemLevel + 1) : null, 10, m_indexID, true);
		}
		else if (DataItemCenter.CheckItemTag(id, "snowboard"))
		{
			curPanelId = 2;
			int itemLevel2 = DataItemCenter.GetItemLevel(m_indexID);
			m_item.initBoardItem(UpgradeView.GetSnowLevel(id, DataItemCenter.GetItemLevel(m_indexID)), (itemLevel2 != 5) ? UpgradeView.GetSnowLevel(id, itemLevel2 + 1) : null, 10, m_indexID, true);
		}
		else if (DataItemCenter.CheckItemTag(id, "weapon"))
		{
			curPanelId = 3;
			int itemLevel3 = DataItemCenter.GetItemLevel(m_indexID);
			bool flag = false;
			// A weapon at level 5 or above is flagged, and initPanel passes the flag on to
			// initWeaponItem.
			if (itemLevel3 >= 5)
			{
				flag = true;
			}
			// The next weapon level may be 6, which GetWeaponLevel turns into the next weapon's
			// level 1 or null; levels above 5 give no next slot.
			this.initPanel(GetWeaponLevel(m_indexID, itemLevel3), (itemLevel3 + 1 > 6) ? null : GetWeaponLevel(m_indexID, itemLevel3 + 1), flag);
		}
		this.sync_button();
		// Tab switches pass a panel id here; that also reopens presses closed by the tab handler.
		if(_curPanel != 0)
		{
			curPanelId = _curPanel;
			isButtonCanPress = true;
		}
		RefreshButton();
	}

	public void initPanel(DataEquipLevelVO first, DataEquipLevelVO second, bool _sm)
	{
		// Id 0 falls back to weapon 1100, as it does in GetWeaponLevel.
		if (m_indexID == 0)
		{
			m_indexID = 1100;
		}
		// The `as` casts give null for any level record that is not a weapon level.
		this.m_item.initWeaponItem(first as DataWeaponLevelVO, second as DataWeaponLevelVO, 10, m_indexID, _sm);
	}

	/// <summary>
	/// Maps levels 1 to 5 to level record ids stored on the weapon's DataWeaponVO. Level 6 means
	/// the evolution step. Any other level leaves id2 at 0, so record 0 is looked up.
	/// </summary>
	public static DataWeaponLevelVO GetWeaponLevel(int id, int level)
	{
		if (id == 0)
		{
			id = 1100;
		}
		int id2 = 0;
		DataWeaponVO dataWeapon = DataCenter.GetDataWeapon(id);
		switch (level)
		{
		case 1:
			id2 = dataWeapon.level1Id;
			break;
		case 2:
			id2 = dataWeapon.level2Id;
			break;
		case 3:
			id2 = dataWeapon.level3Id;
			break;
		case 4:
			id2 = dataWeapon.level4Id;
			break;
		case 5:
			id2 = dataWeapon.level5Id;
			break;
		case 6:
			// Below class level 2, level 6 resolves to level 1 of the next weapon id; for example
			// weapon 1100 at class 0 gives GetWeaponLevel(1101, 1).
			if (dataWeapon.classLevel < 2)
			{
				id2 = GetWeaponLevel(id + 1, 1).id;
			}
			else
			{
				return null;
			}
			break;
		}
		return DataCenter.GetDataWeaponLevel(id2);
	}

	/// <summary>
	/// Picks one of three states. Below level 5 it shows the next-level price. A role or snowboard
	/// at 5, or a weapon at 5 with class level 2 or more, shows the max-level button. A weapon at 5
	/// below class 2 shows the evolution button.
	/// </summary>
	private void sync_button()
	{
		// Writes the charge item 10 price on the one-key label on every call; the evolution branch
		// later overwrites it with charge item 21.
		UILocalData.SetButtonAdvanceTxt(this.oneKeyUpgradeRmbLable, PaymentManager.instance.getChargeItem(10).money, "一键满级需要{0}元", true);
		int itemLevel = DataItemCenter.GetItemLevel(this.m_indexID);
		// Resets button visibility so each state starts from the same layout.
		this.ResetSync_Button();
		if (itemLevel < 5)
		{
			// The sprite counts the levels left, so level 2 gives "updateNum-3".
			this.m_upgradeNum.spriteName = "updateNum-" + (5 - itemLevel);
			this.m_upgradeInfo.spriteName = "upgrade_word";
			this.yellowEvoParticle.SetActive(false);

			PayConfigItem payConfig;

			if (DataItemCenter.CheckItemTag(this.m_indexID, "avatar"))
			{
				// The price comes from the next level's record, looked up through UpgradeView.
				DataRoleLevelVO roleLevel = UpgradeView.GetRoleLevel(this.m_indexID, itemLevel + 1);
				payConfig = PayConfigManager.getPayConfig(roleLevel.price);
			}
			else if (DataItemCenter.CheckItemTag(this.m_indexID, "snowboard"))
			{
				DataSnowboardLevelVO snowLevel = UpgradeView.GetSnowLevel(this.m_indexID, itemLevel + 1);
				payConfig = PayConfigManager.getPayConfig(snowLevel.price);
			}
			else
			{
				DataWeaponLevelVO weaponLevel = UpgradeView.GetWeaponLevel(this.m_indexID, itemLevel + 1);
				payConfig = PayConfigManager.getPayConfig(weaponLevel.price);
			}
			// A money price centres the upgrade text and shows the money label. Otherwise the text
			// shifts right and the price is shown as fragments or another kind.
			if(payConfig.priceInMoney > 0)
			{
				m_upgradeInfo.transform.localPosition = new Vector3(0 , 0, 0);
				UILocalData.ShowPayKind(payConfig, this.m_payKind, rmbLable, UILocalData.rmbDscTxt, m_payNum);
				UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0, null, false);
			}
			else
			{
				m_upgradeInfo.transform.localPosition = new Vector3(76.25f , 2 , 0);

				// A fragment price also shows the charge item 28 price for buying the fragment.
				if (payConfig.priceInFragment > 0)
				{
					SetCurShowPayKind(payConfig, true, payConfig.buyInFragmentId);
				}
				else
				{
					SetCurShowPayKind(payConfig, false);
				}
			}
			this.m_button.SetActive(true);
		}
		else if (!DataItemCenter.CheckItemTag(this.m_indexID, "weapon"))
		{
			UILocalData.ClosePayKind(this.m_payKind, this.m_payNum, null, this.rmbLable, this.myFragmentCount, null, this.xieGang.gameObject,this.oneKeyUpgradeRmbLable, this.upgradeRmbLable);
			UILocalData.SetPayButton(ButtonType.已满级, null, this.m_upgradeInfo);
			UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0, null, false);
			this.levelMaxButton.SetActive(true);
			this.upgradeButton.SetActive(false);
			this.m_upgrade.SetActive(false);
			m_upgradeInfo.transform.localPosition = new Vector3(0 , 0);
			this.m_button.SetActive(false);
		}
		else
		{
			Debug.LogWarning("DataCenter.GetDataWeapon(m_indexID).classLevel = " + DataCenter.GetDataWeapon(this.m_indexID).classLevel + " weaponClassLevel = " + 2);
			// A weapon at class level 2 or more is treated as fully upgraded.
			if (DataCenter.GetDataWeapon(this.m_indexID).classLevel >= 2)
			{
				UILocalData.ClosePayKind(this.m_payKind, this.m_payNum, null, this.rmbLable, this.myFragmentCount, null, this.xieGang.gameObject,this.oneKeyUpgradeRmbLable, this.upgradeRmbLable);
				UILocalData.SetPayButton(ButtonType.已满级, null, this.m_upgradeInfo);
				UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0, null, false);
				this.levelMaxButton.SetActive(true);
				this.upgradeButton.SetActive(false);
				this.m_upgrade.SetActive(false);
				m_upgradeInfo.transform.localPosition = new Vector3(0 , 0);
				this.m_button.SetActive(false);
			}
			else
			{
				// Here itemLevel is 5, so the price comes from the level 6 record fetched through
				// UpgradeView.GetWeaponLevel.
				DataWeaponLevelVO dataWeaponLevel = UpgradeView.GetWeaponLevel(this.m_indexID, itemLevel + 1);
				PayConfigItem payConfig = PayConfigManager.getPayConfig(dataWeaponLevel.price);
				if(payConfig.priceInMoney > 0)
				{
					m_upgradeInfo.transform.localPosition = new Vector3(0 , 0, 0);
					UILocalData.ShowPayKind(payConfig, this.m_payKind, rmbLable, UILocalData.rmbDscTxt, m_payNum);
					UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0, null, false);
				}
				else
				{
					m_upgradeInfo.transform.localPosition = new Vector3(76.25f , 2 , 0);

					if (payConfig.priceInFragment > 0)
					{
						SetCurShowPayKind(payConfig, true, payConfig.buyInFragmentId);
					}
					else
					{
						SetCurShowPayKind(payConfig, false);
					}
				}

				yellowEvoParticle.SetActive(true);
				this.m_upgrade.SetActive(false);
				UILocalData.SetPayButton(ButtonType.进阶, null, this.m_upgradeInfo);
				UILocalData.SetButtonAdvanceTxt(this.oneKeyUpgradeRmbLable,PaymentManager.instance.getChargeItem(21).money, "进阶需要{0}元", true);
				// Final position reset to the origin, after the shift that a non-money price
				// applied above.
				m_upgradeInfo.transform.localPosition = new Vector3(0 , 0);
				this.m_button.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Moves m_payNum to movePos for fragment prices and origenalPos otherwise, sets or clears the
	/// fragment purchase label, then shows the price with the fragment count.
	/// </summary>
	private void SetCurShowPayKind(PayConfigItem _pi, bool _isFragment, int _fragmentId = -1)
	{
		if (_isFragment)
		{
			m_payNum.transform.localPosition = movePos;
			UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, PaymentManager.instance.getChargeItem(28).money, "购买当前碎片需要{0}元", true);
		}
		else
		{
			m_payNum.transform.localPosition = origenalPos;
			UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, "", false);
		}
		UILocalData.ShowPayKind(_pi, m_payKind, m_payNum, null, myFragmentCount, null, xieGang.gameObject);

	}

	private void ResetSync_Button()
	{
		this.levelMaxButton.SetActive(false);
		this.upgradeButton.SetActive(true);
		this.m_upgrade.SetActive(true);
		this.m_button.SetActive(true);
	}

	/// <summary>
	/// Starts the show tween; clicks only work after ShowTweenEnd runs.
	/// </summary>
	private void Start()
	{
		base.ShowTweenInvoke();
	}

	/// <summary>
	/// Reached after the hide tween that OnClickClose starts. It reports the purchase outcome to
	/// PushSystem, then closes the view.
	/// </summary>
	protected override void HideTweenEnd()
	{
		base.HideTweenEnd();
		if (isSucceed)
		{
			PushSystem.instance.SucceedToBuy();
		}
		else
		{
			PushSystem.instance.FailToBuy();
		}
		UIManager.CloseView(keyView);
	}

	public void OnClickReturnLevel()
	{

	}

	/// <summary>
	/// Buys straight to level 5 at the prop buy price with id 16 (role), 17 (snowboard) or 18
	/// (weapon). A weapon already at level 5 instead buys the next weapon id at level 1.
	/// </summary>
	public void OnClickOneKey()
	{
		if (!PressButton())
		{
			return;
		}
		isButtonCanPress = false;
		if (DataItemCenter.CheckItemTag(m_indexID, "avatar"))
		{
			SDKBuy.instance.ItemBuy(m_indexID, 5, DataCenter.GetPropBuyLevel(16).price, UpgradeType.ONE_KEY_UPGRADE, new SDKBuyHandle(this.onBuyKey),PayPos.HUA_XUE_LANDSCAPE);
		}
		else if (DataItemCenter.CheckItemTag(m_indexID, "snowboard"))
		{
			SDKBuy.instance.ItemBuy(m_indexID, 5, DataCenter.GetPropBuyLevel(17).price, UpgradeType.ONE_KEY_UPGRADE, new SDKBuyHandle(this.onBuyKey),PayPos.HUA_XUE_LANDSCAPE);
		}
		else
		{
			if (DataItemCenter.CheckItemTag(this.m_indexID, "weapon") && DataItemCenter.GetItemLevel(m_indexID) < 5)
				SDKBuy.instance.ItemBuy(m_indexID, 5, DataCenter.GetPropBuyLevel(18).price, UpgradeType.ONE_KEY_UPGRADE, new SDKBuyHandle(this.onBuyKey),PayPos.HUA_XUE_LANDSCAPE);
			else
				SDKBuy.instance.ItemBuy(m_indexID + 1, 1, UpgradeView.GetWeaponLevel(this.m_indexID + 1, 1).price ,new SDKBuyHandle(this.onBuyEvolution),PayPos.HUA_XUE_LANDSCAPE);
		}
	
	}

	/// <summary>
	/// Sets level 5, rebuilds, and reopens presses before AutoClick, so the tab handlers get past
	/// the gate. A weapon below class 2 stays on screen so it can evolve.
	/// </summary>
	private void onBuyKey(bool isSucceess)
	{
		if (isSucceess)
		{
			this.isSucceed = true;
			DataItemCenter.SetItemLevel(this.m_indexID, 5);
			this.initView(this.m_indexID);
			UpgradeParticle.instance.ShowParticle();
	
			isButtonCanPress = true;
			if (!DataItemCenter.CheckItemTag(this.m_indexID, "weapon"))
			{
				AutoClick();
			}
			else if (DataCenter.GetDataWeapon(this.m_indexID).classLevel >= 2)
			{
				AutoClick();
			}
		}
		else
		{
			isButtonCanPress = true;
		}
	}

	protected override void OnBack()
	{
		this.ReturnBack();
	}

	public void OnClickClose()
	{
		if (!PressButton())
		{
			return;
		}
		this.isButtonCanPress = false;
		base.HideTween();
	}

	/// <summary>
	/// Reports the outcome and goes to the menu directly, without the hide tween.
	/// </summary>
	public void OnClickContinue()
	{
		if (!PressButton())
		{
			return;
		}
		this.isButtonCanPress = false;
		if (this.isSucceed)
		{
			PushSystem.instance.SucceedToBuy();
		}
		else
		{
			PushSystem.instance.FailToBuy();
		}
		Loader.GotoMenu();
	}

	public void OnClickUpgrade()
	{
		if (!PressButton())
		{
			return;
		}
		this.isButtonCanPress = false;
		// Stops when nothing can be bought: a level-5 role or snowboard, or a level-5 weapon at
		// class level exactly 2.
		if ((DataItemCenter.GetItemLevel(this.m_indexID) >= 5 && !DataItemCenter.CheckItemTag(this.m_indexID, "weapon")) || (DataItemCenter.GetItemLevel(this.m_indexID) >= 5 && DataItemCenter.CheckItemTag(this.m_indexID, "weapon") && DataCenter.GetDataWeapon(this.m_indexID).classLevel == 2))
		{
			return;
		}
		if (DataItemCenter.CheckItemTag(this.m_indexID, "avatar"))
		{
			int itemLevel = DataItemCenter.GetItemLevel(this.m_indexID);
			// Mathf.Min keeps the lookup within levels 1 to 5; the current level, not the target,
			// is passed to ItemBuy.
			DataRoleLevelVO dataRoleLevel = UpgradeView.GetRoleLevel(this.m_indexID, Mathf.Min(5, itemLevel + 1));
			SDKBuy.instance.ItemBuy(this.m_indexID, itemLevel, dataRoleLevel.price, UpgradeType.UPGRADE, new SDKBuyHandle(this.onBuy),PayPos.HUA_XUE_LANDSCAPE);
		}
		else if (DataItemCenter.CheckItemTag(this.m_indexID, "snowboard"))
		{
			int itemLevel2 = DataItemCenter.GetItemLevel(this.m_indexID);
			DataSnowboardLevelVO dataSnowboardLevel = UpgradeView.GetSnowLevel(this.m_indexID, Mathf.Min(5, itemLevel2 + 1));
			SDKBuy.instance.ItemBuy(this.m_indexID, itemLevel2, dataSnowboardLevel.price, UpgradeType.UPGRADE, new SDKBuyHandle(this.onBuy),PayPos.HUA_XUE_LANDSCAPE);
		}
		else
		{
			int itemLevel3 = DataItemCenter.GetItemLevel(this.m_indexID);
			DataWeaponLevelVO dataWeaponLevel = UpgradeView.GetWeaponLevel(this.m_indexID, Mathf.Min(5, itemLevel3 + 1));
			if (itemLevel3 < 5)
				SDKBuy.instance.ItemBuy(this.m_indexID, itemLevel3, dataWeaponLevel.price, UpgradeType.UPGRADE, new SDKBuyHandle(this.onBuy),PayPos.HUA_XUE_LANDSCAPE);
			else
				SDKBuy.instance.ItemBuy(this.m_indexID + 1, 1, UpgradeView.GetWeaponLevel(this.m_indexID + 1, 1).price ,new SDKBuyHandle(this.onBuyEvolution),PayPos.HUA_XUE_LANDSCAPE);
		}
	}

	/// <summary>
	/// Raises the level by one, so 4 becomes 5, and rebuilds. At level 5 it moves on by AutoClick
	/// under the same rule as onBuyKey.
	/// </summary>
	private void onBuy(bool _isSucceess)
	{
		if (_isSucceess)
		{
			this.isSucceed = true;
			int itemLevel = DataItemCenter.GetItemLevel(this.m_indexID);
			DataItemCenter.SetItemLevel(this.m_indexID, itemLevel + 1);
			this.initView(this.m_indexID);
			UpgradeParticle.instance.ShowParticle();
			this.isButtonCanPress = true;
			if (DataItemCenter.GetItemLevel(this.m_indexID) >= 5)
			{
				if (!DataItemCenter.CheckItemTag(this.m_indexID, "weapon"))
				{
					AutoClick();
				}
				else if (DataCenter.GetDataWeapon(this.m_indexID).classLevel >= 2)
				{
					AutoClick();
				}
			}
		}
		else
		{
			isButtonCanPress = true;
		}
	}
	/// <summary>
	/// The evolved weapon is the current id plus one. It is stored as BEST_WEAPON with count 1 and
	/// copied to whichever end view exists. Presses reopen whether or not the purchase succeeded.
	/// </summary>
	private void onBuyEvolution(bool _isSucceess)
	{
		if(_isSucceess)
		{
			isSucceed = true;
			m_indexID++;
			GameDataManager.setVal(G_DataType.BEST_WEAPON, m_indexID);
			DataItemCenter.SetItemCount(this.m_indexID, 1);
			weaponId = m_indexID;
			if(EndVictoryView.instance != null)
			{
				EndVictoryView.instance.weaponId = this.weaponId;
			}
			else if (EndFailView.instance != null)
			{
				EndFailView.instance.weaponId = this.weaponId;
			}
			this.initView(this.m_indexID);
			UpgradeParticle.instance.ShowParticle();
		}
		isButtonCanPress = true;
	}

	/// <summary>
	/// Shows the victory end view if it exists, otherwise the fail end view, then closes this view;
	/// OnBack also comes here.
	/// </summary>
	public void ReturnBack()
	{
		if (!PressButton())
		{
			return;
		}
		this.isButtonCanPress = false;
		if (EndVictoryView.instance != null && EndVictoryView.instance.gameObject != null)
		{
			EndVictoryView.instance.gameObject.SetActive(true);
		}
		else
		{
			EndFailView.instance.gameObject.SetActive(true);
		}
		UIManager.CloseView(keyView);
	}

	protected override void ShowTweenEnd()
	{
		base.ShowTweenEnd();
		this.isButtonCanPress = true;
	}

	private bool PressButton()
	{
		if (this.isButtonCanPress)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ignored when the role tab is already shown. SetButtonCanPress must run before initView
	/// changes curPanelId, because it resets the sprites of the tab being left.
	/// </summary>
	public void OnClickRole()
	{
		if (!this.PressButton())
		{
			return;
		}
		if (curPanelId == 1)
		{
			return;
		}
		isButtonCanPress = false;
		SetButtonCanPress();
		this.initView(roleId, 1);
	}

	public void OnClickSnowboard()
	{
		if (!this.PressButton())
		{
			return;
		}
		if (curPanelId == 2)
		{
			return;
		}
		this.isButtonCanPress = false;
		SetButtonCanPress();
		this.initView(snowBoardId, 2);
	}

	public UIButton weaponButton;
	public UIButton roleButton;
	public UIButton snowBoardButton;

	public UISprite weaponButtonLable;
	public string openWeaponButtonLableSpriteName;
	public string closeWeaponButtonLableSpriteName;
	public UISprite roleButtonLable;
	public string openRoleButtonLableSpriteName;
	public string closeRoleButtonLableSpriteName;

	public UISprite snowBoardButtonLable;
	public string openSnowBoardButtonLableSpriteName;
	public string closeSnowBoardButtonLableSpriteName;

	/// <summary>
	/// With no weapon owned, this opens the buy view only while
	/// UILocalData.oneKeyOverViewShowBuyWeapon is set, and clears it. Presses then stay closed
	/// until GoOnView.
	/// </summary>
	public void OnClickWeapon()
	{
		if (!this.PressButton())
		{
			return;
		}
		if (curPanelId == 3)
		{
			return;
		}
		isButtonCanPress = false;
		if (isWeaponButtonPushWeaponBuyView)
		{
			if (UILocalData.oneKeyOverViewShowBuyWeapon)
			{
				UILocalData.oneKeyOverViewShowBuyWeapon = false;
				OpenWeaponBuyView();
			}
			else
			{
				isButtonCanPress = true;
			}
		}
		else
		{
			this.SetButtonCanPress();
			this.initView(weaponId, 3);
		}
	}

	/// <summary>
	/// Called after the weapon buy view closes; on success it clears the buy-view mode and switches
	/// to the weapon tab.
	/// </summary>
	public void GoOnView(bool _isSucceed)
	{
		if (_isSucceed)
		{
			isWeaponButtonPushWeaponBuyView = false;
			this.SetButtonCanPress();
			this.initView(weaponId, 3);
		}
		else
		{
			isButtonCanPress = true;
		}
	}

	private int GetNeedBuyWeaponId()
	{
		// If a trial can start (checked with id 1100), the trial weapon is offered.
		if (TrySystem.instance.CheckCanStartTry(1100))
		{
			return DataItemCenter.GetTrialWeaponId();
		}
		// The integer Random.Range excludes its upper bound, so the index is 0 to 3.
		return this.weaponBuyIdList[UnityEngine.Random.Range(0, this.weaponBuyIdList.Length)];
	}

	private void OpenWeaponBuyView()
	{
		int value = GetNeedBuyWeaponId();
		PortMgr.portUI.GameViewBuyWeapon(value);
		// The game stays paused while the buy view is open.
		PortMgr.portGame.PauseManager_SetPause(true);
	}

	/// <summary>
	/// Re-reads ids from the end view, sets the weapon buy-view mode when weaponId is 0 or its
	/// count is 0, then shows the current tab as open.
	/// </summary>
	public void RefreshButton()
	{
		CheckId();
		if (weaponId == 0 || DataItemCenter.GetItemCount(weaponId) <= 0)
		{
			SetButtonDisable(weaponButton, weaponButtonLable);
		}
		else
		{
			SetButtonEnable(weaponButton, weaponButtonLable);
		}
		switch (curPanelId)
		{
			case 1:
				SetButtonOpen(roleButton, openButtonSpriteNameRole);
				SetButtonSpriteOpen(roleButtonLable, openRoleButtonLableSpriteName);
				break;
			case 2:
				SetButtonOpen(snowBoardButton, openButtonSpriteNameSnowboard);
				SetButtonSpriteOpen(snowBoardButtonLable, openSnowBoardButtonLableSpriteName);
				break;
			case 3:
				SetButtonOpen(weaponButton, openButtonSpriteNameWeapon);
				SetButtonSpriteOpen(weaponButtonLable, openWeaponButtonLableSpriteName);
				break;
		}
	}

	private void SetButtonDisable(UIButton _button, UISprite _sprite)
	{
		isWeaponButtonPushWeaponBuyView = true;
	}

	private void SetButtonEnable(UIButton _button, UISprite _sprite)
	{
		isWeaponButtonPushWeaponBuyView = false;
	}

	/// <summary>
	/// Sets the current tab's button and label to their pressable, unselected sprites.
	/// </summary>
	private void SetButtonCanPress()
	{
		int id = 0;
		switch (curPanelId)
		{
			case 1:
				roleButton.tweenTarget.GetComponent<UISprite>().spriteName = this.canPressButtonSpriteNameRole;
				roleButton.normalSprite = roleButton.tweenTarget.GetComponent<UISprite>().spriteName;
				roleButtonLable.spriteName = closeRoleButtonLableSpriteName;
				id = roleId;
				break;
			case 2:
				snowBoardButton.tweenTarget.GetComponent<UISprite>().spriteName = this.canPressButtonSpriteNameSnowboard;
				snowBoardButton.normalSprite = snowBoardButton.tweenTarget.GetComponent<UISprite>().spriteName;
				snowBoardButtonLable.spriteName = closeSnowBoardButtonLableSpriteName;
				id = snowBoardId;
				break;
			case 3:
				weaponButton.tweenTarget.GetComponent<UISprite>().spriteName = this.canPressButtonSpriteNameWeapon;
				weaponButton.normalSprite = weaponButton.tweenTarget.GetComponent<UISprite>().spriteName;
				weaponButtonLable.spriteName = closeWeaponButtonLableSpriteName;
				id = weaponId;
				break;
		}
	}

	private void SetButtonOpen(UIButton _button, string _spriteName)
	{
		_button.tweenTarget.GetComponent<UISprite>().spriteName = _spriteName;
		_button.normalSprite = _button.tweenTarget.GetComponent<UISprite>().spriteName;
	}

	private void SetButtonSpriteOpen(UISprite _sprite, string _spriteName)
	{
		_sprite.spriteName = _spriteName;
	}

	/// <summary>
	/// EndFailView wins when both exist. If neither exists, the previous ids stay, which are -1
	/// before the first call.
	/// </summary>
	private void CheckId()
	{
		if (EndFailView.instance != null)
		{
			weaponId = EndFailView.instance.weaponId;
			roleId = EndFailView.instance.roleid;
			snowBoardId = EndFailView.instance.skateid;
		}
		else if (EndVictoryView.instance != null)
		{
			weaponId = EndVictoryView.instance.weaponId;
			roleId = EndVictoryView.instance.roleid;
			snowBoardId = EndVictoryView.instance.skateid;
		}
	}

	/// <summary>
	/// Moves to the first tab that can still be upgraded, in the order role, snowboard, weapon. A
	/// weapon qualifies when owned and below level 5 or below class level 2. Nothing happens if
	/// that tab is already current, since its handler returns early.
	/// </summary>
	private void AutoClick()
	{
		if (DataItemCenter.GetItemLevel(roleId) < 5)
		{
			this.OnClickRole();
		}
		else if (DataItemCenter.GetItemLevel(snowBoardId) < 5)
		{
			this.OnClickSnowboard();
		}
		else if (weaponId != 0 && DataItemCenter.GetItemCount(weaponId) > 0 && (DataItemCenter.GetItemLevel(weaponId) < 5 || DataCenter.GetDataWeapon(weaponId).classLevel < 2))
		{
			this.OnClickWeapon();
		}
	}
}
