/*
 * Shows one item's upgrade popup for an avatar, snowboard or weapon, and sells a single-level
 * upgrade, a one-key upgrade to level 5, or, for a weapon at level 5, evolution into the weapon
 * with the next id. initView reads the item's level, fills m_item with the current and next level
 * records, then sync_button sets the price display and which buttons are visible. Each purchase
 * click goes through SDKBuy.ItemBuy with a callback (onBuy, onBuyKey or onBuyEvolution). On
 * success the callback writes the new item data, updates SelectView and calls initView again.
 * isButtonCanPress blocks repeat clicks: a click that is accepted clears it, and it is set again
 * when the show tween ends or a purchase callback returns.
 */
using UnityEngine;

public class OneKeyView : BaseTweenView
{
    public const string keyView = "OneKeyView";
    /// <summary>
    /// Set in Awake, so it holds the most recently awakened view.
    /// </summary>
    public static OneKeyView instance;
    public upgradeItem m_item;
    public GameObject forceGoButton;
    private int m_indexID;
    public GameObject m_button;
    public UISprite m_upgradeNum;
    public UISprite m_upgradeInfo;
    public GameObject m_upgrade;
    public GameObject levelMaxButton;
    public GameObject upgradeButton;
    public UISprite m_payKind;
    public UINum m_payNum;
    public GameObject yellowEvoParticle;
    /// <summary>
    /// Chooses what happens on hide: when true, a phone-money view is reopened; when false, the
    /// purchase result is reported to PushSystem.
    /// </summary>
    public bool isActiveView = false;
    /// <summary>
    /// When false, closing goes through OnClickContinue and LevelView instead of hiding this popup.
    /// </summary>
    private bool isRoll = false;
    public UILabel rmbLable;
    public UILabel oneKeyUpgradeRmbLable;
    public UILabel upgradeRmbLable;
    public UISprite xieGang;
    private bool isButtonCanPress = false;
    public UINum myFragmentCount;
    public int succeedPushId = -1;
    public int failPushId = -1;
    /// <summary>
    /// Set by any successful purchase while the view is open and never cleared, so one success
    /// makes HideTweenEnd report success.
    /// </summary>
    private bool isSucceed = false;
    /// <summary>
    /// m_payNum is placed here for non-fragment prices and at movePos for fragment prices; see
    /// SetCurShowPayKind.
    /// </summary>
    public Vector3 origenalPos;
    public Vector3 movePos;

    /// <summary>
    /// Registers the static instance before Start runs the show tween.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The item's tag picks the record type. The next-level record is null once the item is at
    /// level 5, which m_item receives as the "no next level" case. sync_button must run after
    /// m_indexID is set, because it reads the level again by id.
    /// </summary>
    public void initView(int id, bool _isRoll = false)
    {
        this.isRoll = _isRoll;
        if (this.isActiveView)
        {
            this.forceGoButton.SetActive(false);
        }
        this.m_indexID = id;
        if (DataItemCenter.CheckItemTag(id, "avatar"))
        {
            int itemLevel = DataItemCenter.GetItemLevel(this.m_indexID);
            // GetItemLevel is read twice here, but both reads give the same level.
            this.m_item.initRoleItem(UpgradeView.GetRoleLevel(id, DataItemCenter.GetItemLevel(this.m_indexID)), (itemLevel == 5) ? null : UpgradeView.GetRoleLevel(id, itemLevel + 1), 10, this.m_indexID, true);
        }
        else if (DataItemCenter.CheckItemTag(id, "snowboard"))
        {
            int num2 = DataItemCenter.GetItemLevel(this.m_indexID);
            this.m_item.initBoardItem(UpgradeView.GetSnowLevel(id, DataItemCenter.GetItemLevel(this.m_indexID)), (num2 == 5) ? null : UpgradeView.GetSnowLevel(id, num2 + 1), 10, this.m_indexID, true);
        }
        else if (DataItemCenter.CheckItemTag(id, "weapon"))
        {
            // A weapon at level 5 asks for level 6, which GetWeaponLevel turns into the next
            // weapon's first level, or null once classLevel reaches 2. flag is passed through
            // initPanel to m_item as its final argument.
            int level = DataItemCenter.GetItemLevel(this.m_indexID);
            bool flag = false;
            if (level >= 5)
            {
                flag = true;
            }
            this.initPanel(OneKeyView.GetWeaponLevel(this.m_indexID, level), (level + 1) <= 6 ? OneKeyView.GetWeaponLevel(this.m_indexID, level + 1) : null, flag);
        }
        this.sync_button();
    }

    /// <summary>
    /// An id of 0 is replaced with the same fixed fallback id that GetWeaponLevel uses. The "as"
    /// casts give null for any record that is not a DataWeaponLevelVO, including a null second
    /// record.
    /// </summary>
    public void initPanel(DataEquipLevelVO first, DataEquipLevelVO second, bool _sm)
    {
        if (this.m_indexID == 0)
        {
            this.m_indexID = 0x44c;
        }
        this.m_item.initWeaponItem(first as DataWeaponLevelVO, second as DataWeaponLevelVO, 10, this.m_indexID, _sm);
    }

    /// <summary>
    /// Levels 1 to 5 map to the weapon record's matching level id. Level 6 resolves to the first
    /// level of weapon id+1 by recursion. For example, with classLevel 1, GetWeaponLevel(id, 6)
    /// returns GetWeaponLevel(id+1, 1), which is that weapon's level1Id record. Any other level
    /// leaves num at 0.
    /// </summary>
    public static DataWeaponLevelVO GetWeaponLevel(int id, int level)
    {
        if (id == 0)
        {
            id = 0x44c;
        }
        int num = 0;
        DataWeaponVO dataWeapon = DataCenter.GetDataWeapon(id);
        switch (level)
        {
            case 1:
                num = dataWeapon.level1Id;
                break;

            case 2:
                num = dataWeapon.level2Id;
                break;

            case 3:
                num = dataWeapon.level3Id;
                break;

            case 4:
                num = dataWeapon.level4Id;
                break;

            case 5:
                num = dataWeapon.level5Id;
                break;

            case 6:
            {
                // At classLevel 2 or higher there is no further evolution, so the lookup stops
                // with null.
                if (dataWeapon.classLevel >= 2)
                {
                    return null;
                }
                num = OneKeyView.GetWeaponLevel(id + 1, 1).id;
                break;
            }
        }

        return DataCenter.GetDataWeaponLevel(num);
    }

    /// <summary>
    /// There are three layouts. Below level 5 it shows the next level's price. A non-weapon at
    /// level 5 shows the max-level state. A weapon at level 5 shows max level once classLevel is at
    /// least 2, and otherwise shows the evolution price.
    /// </summary>
    private void sync_button()
    {
        // The format string's {0} is filled with charge item 10's money amount.
        UILocalData.SetButtonAdvanceTxt(this.oneKeyUpgradeRmbLable, PaymentManager.instance.getChargeItem(10).money, "一键满级需要{0}元", true);
        Debug.LogError(this.m_indexID);
        int itemLevel = DataItemCenter.GetItemLevel(this.m_indexID);
        if (itemLevel < 5)
        {
            // The sprite shows the levels left to the cap; level 3 gives "updateNum-2".
            this.m_upgradeNum.spriteName = "updateNum-" + (5 - itemLevel);
            this.m_upgradeInfo.spriteName = "upgrade_word";
            this.yellowEvoParticle.SetActive(false);
            // Every branch below assigns payConfig from the next level's price (itemLevel+1),
            // which is valid because itemLevel is under 5 here.
            PayConfigItem payConfig = null;
            if (DataItemCenter.CheckItemTag(this.m_indexID, "avatar"))
            {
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
                DataWeaponLevelVO vo4 = UpgradeView.GetWeaponLevel(this.m_indexID, itemLevel + 1);
                payConfig = PayConfigManager.getPayConfig(vo4.price);
            }
            // A real-money price uses the money display. Otherwise SetCurShowPayKind shows a
            // fragment price or the other pay kind, and the info sprite is shifted to make room.
            if (payConfig.priceInMoney > 0f)
            {
                this.m_upgradeInfo.transform.localPosition = new Vector3(9.7f, 0f, 0f);
                UILocalData.ShowPayKind(payConfig, this.m_payKind, this.rmbLable, UILocalData.rmbDscTxt, this.m_payNum, null);
                UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0f, null, false);
            }
            else
            {
                this.m_upgradeInfo.transform.localPosition = new Vector3(76.66f, 2f, 0f);
                if (payConfig.priceInFragment > 0)
                {
                    this.SetCurShowPayKind(payConfig, true, payConfig.buyInFragmentId);
                }
                else
                {
                    this.SetCurShowPayKind(payConfig, false, -1);
                }
            }
            this.m_button.SetActive(true);
            this.levelMaxButton.SetActive(false);
            this.upgradeButton.SetActive(true);
        }
        else if (!DataItemCenter.CheckItemTag(this.m_indexID, "weapon"))
        {
            UILocalData.ClosePayKind(this.m_payKind, this.m_payNum, null, this.rmbLable, this.myFragmentCount, null, this.xieGang.gameObject, this.oneKeyUpgradeRmbLable, this.upgradeRmbLable, null);
            UILocalData.SetPayButton(ButtonType.已满级, null, this.m_upgradeInfo);
            UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0f, null, false);
            this.m_upgrade.SetActive(false);
            this.m_upgradeInfo.transform.localPosition = new Vector3(0f, 0f);
            this.m_button.SetActive(false);
            this.levelMaxButton.SetActive(true);
            this.upgradeButton.SetActive(false);
        }
        else
        {
            // The 2 logged here is the same class-level cap that the next check tests.
            object[] objArray1 = new object[] { "DataCenter.GetDataWeapon(m_indexID).classLevel = ", DataCenter.GetDataWeapon(this.m_indexID).classLevel, " weaponClassLevel = ", 2 };
            Debug.LogWarning(string.Concat(objArray1));
            if (DataCenter.GetDataWeapon(this.m_indexID).classLevel >= 2)
            {
                UILocalData.ClosePayKind(this.m_payKind, this.m_payNum, null, this.rmbLable, this.myFragmentCount, null, this.xieGang.gameObject, this.oneKeyUpgradeRmbLable, this.upgradeRmbLable, null);
                UILocalData.SetPayButton(ButtonType.已满级, null, this.m_upgradeInfo);
                UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0f, null, false);
                this.m_upgrade.SetActive(false);
                this.m_upgradeInfo.transform.localPosition = new Vector3(0f, 0f);
                this.m_button.SetActive(false);
                this.levelMaxButton.SetActive(true);
                this.upgradeButton.SetActive(false);
            }
            else
            {
                // itemLevel is 5 here, so this looks up level 6, the evolution target's price.
                DataWeaponLevelVO vo5 = UpgradeView.GetWeaponLevel(this.m_indexID, itemLevel + 1);
                PayConfigItem item2 = PayConfigManager.getPayConfig(vo5.price);
                if (item2.priceInMoney > 0f)
                {
                    this.m_upgradeInfo.transform.localPosition = new Vector3(0f, 0f, 0f);
                    UILocalData.ShowPayKind(item2, this.m_payKind, this.rmbLable, UILocalData.rmbDscTxt, this.m_payNum, null);
                    UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0f, null, false);
                }
                else
                {
                    this.m_upgradeInfo.transform.localPosition = new Vector3(76.25f, 2f, 0f);
                    if (item2.priceInFragment > 0)
                    {
                        this.SetCurShowPayKind(item2, true, item2.buyInFragmentId);
                    }
                    else
                    {
                        this.SetCurShowPayKind(item2, false, -1);
                    }
                }
                // Evolution layout: the particle effect and the "进阶" button type are shown, and
                // the one-key label is reused for charge item 0x15's price. The info sprite
                // position set in the branches above is then reset to the origin.
                this.yellowEvoParticle.SetActive(true);
                this.m_upgrade.SetActive(false);
                UILocalData.SetPayButton(ButtonType.进阶, null, this.m_upgradeInfo);
                UILocalData.SetButtonAdvanceTxt(this.oneKeyUpgradeRmbLable, PaymentManager.instance.getChargeItem(0x15).money, "进阶需要{0}元", true);
                this.m_upgradeInfo.transform.localPosition = new Vector3(0f, 0f);
                this.m_button.SetActive(false);
                this.levelMaxButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// For a fragment price, m_payNum moves to movePos and upgradeRmbLable shows charge item 0x1c's
    /// price. Otherwise m_payNum goes back to origenalPos and the label is cleared. _fragmentId is
    /// not read in this method.
    /// </summary>
    private void SetCurShowPayKind(PayConfigItem _pi, bool _isFragment, int _fragmentId = -1)
    {
        if (_isFragment)
        {
            this.m_payNum.transform.localPosition = this.movePos;
            UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, PaymentManager.instance.getChargeItem(0x1c).money, "购买当前碎片需要{0}元", true);
        }
        else
        {
            this.m_payNum.transform.localPosition = this.origenalPos;
            UILocalData.SetButtonAdvanceTxt(this.upgradeRmbLable, 0f, "", false);
        }
        UILocalData.ShowPayKind(_pi, this.m_payKind, this.m_payNum, null, this.myFragmentCount, null, this.xieGang.gameObject);
    }

    private void Start()
    {
        this.ShowTweenInvoke();
    }

    /// <summary>
    /// Runs after the hide tween. It reports the outcome or reopens a phone-money view depending on
    /// isActiveView, and closes this view last in both cases.
    /// </summary>
    protected override void HideTweenEnd()
    {
        base.HideTweenEnd();
        if (!this.isActiveView)
        {
            if (isSucceed)
            {
                PushSystem.instance.SucceedToBuy();
            }
            else
            {
                PushSystem.instance.FailToBuy();
            }
        }
        else
        {
            // Only one of the two phone-money views is reopened; the start view wins if both
            // exist.
            if (GetPhoneMoneyStartView.instance != null)
            {
                GetPhoneMoneyStartView.instance.ShowView();
                GetPhoneMoneyStartView.instance.ResetClickType();
            }
            else if (GetPhoneMoneyEndView.instance != null)
            {
                GetPhoneMoneyEndView.instance.ShowView();
                GetPhoneMoneyEndView.instance.ResetClickType();
            }
        }
        UIManager.CloseView("OneKeyView");
    }

    /// <summary>
    /// A one-key purchase sets the level straight to 5 instead of adding to it. initView then
    /// redraws the view in its max-level or evolution layout.
    /// </summary>
    private void onBuyKey(bool _isSucceess)
    {
        if (_isSucceess)
        {
            this.isSucceed = true;
            DataItemCenter.SetItemLevel(this.m_indexID, 5);
            ChangeDataSelectView();
            this.initView(this.m_indexID, this.isRoll);
        }
        // The button is re-enabled on failure as well, so the user can try again.
        this.isButtonCanPress = true;
    }

    protected override void ShowTweenEnd()
    {
        base.ShowTweenEnd();
        this.isButtonCanPress = true;
    }

    /// <summary>
    /// Checks the currently selected role, snowboard and weapon in that order and acts only on the
    /// first one whose owned count is 0. For the role or snowboard case it equips the other of the
    /// two; a weapon id of 0 is skipped.
    /// </summary>
    private static void ChangeDataSelectView()
    {
        if (SelectView.instance != null)
        {
            int vali = GameDataManager.getVali(G_DataType.CURRENT_ROLE, false);
            int num2 = GameDataManager.getVali(G_DataType.CURRENT_SNOWBOARD, false);
            int num3 = GameDataManager.getVali(G_DataType.CURRENT_WEAPON, false);
            if (DataItemCenter.GetItemCount(vali) == 0)
            {
                SelectView.EquipChooseItemWhichChooseById(2, num2);
            }
            else if (DataItemCenter.GetItemCount(num2) == 0)
            {
                SelectView.EquipChooseItemWhichChooseById(1, vali);
            }
            else if ((num3 != 0) && (DataItemCenter.GetItemCount(num3) == 0))
            {
                SelectView.EquipChooseItemWhichChooseById(3, num3);
            }
        }
    }

    /// <summary>
    /// Each item tag prices the one-key upgrade from its own prop buy level (0x10, 0x11 or 0x12)
    /// and targets level 5. Other items are sold as weapon id+1 at level 1 and handled by
    /// onBuyEvolution.
    /// </summary>
    public void OnClickOneKey()
    {
        if (!this.PressButton())
        {
            return;
        }

        // Cleared before the purchase starts and set again only in the purchase callback, so
        // clicks made while the SDK call is pending are ignored.
        this.isButtonCanPress = false;
        if (DataItemCenter.CheckItemTag(this.m_indexID, "avatar"))
        {
            SDKBuy.instance.ItemBuy(this.m_indexID, 5, DataCenter.GetPropBuyLevel(0x10).price, UpgradeType.ONE_KEY_UPGRADE, new SDKBuyHandle(this.onBuyKey), PayPos.PosInBuyRoleFragUI);
        }
        else if (DataItemCenter.CheckItemTag(this.m_indexID, "snowboard"))
        {
            SDKBuy.instance.ItemBuy(this.m_indexID, 5, DataCenter.GetPropBuyLevel(0x11).price, UpgradeType.ONE_KEY_UPGRADE, new SDKBuyHandle(this.onBuyKey), PayPos.PosInBuyRoleFragUI);
        }
        else if (DataItemCenter.CheckItemTag(this.m_indexID, "weapon"))
        {
            SDKBuy.instance.ItemBuy(this.m_indexID, 5, DataCenter.GetPropBuyLevel(0x12).price, UpgradeType.ONE_KEY_UPGRADE, new SDKBuyHandle(this.onBuyKey), PayPos.PosInBuyRoleFragUI);
        }
        else
        {
            SDKBuy.instance.ItemBuy(this.m_indexID + 1, 1, UpgradeView.GetWeaponLevel(this.m_indexID + 1, 1).price, new SDKBuyHandle(this.onBuyEvolution), PayPos.PosInBuyActivationWeaponUI);
        }
    }

    public void OnClickClose()
    {
        if (!this.PressButton())
        {
            return;
        }
        // OnClickContinue does its own PressButton check and clears the flag itself.
        if (!this.isRoll)
        {
            OnClickContinue();
        }
        else
        {
            this.isButtonCanPress = false;
            HideTween();
        }
    }

    public void OnClickContinue()
    {
        if (!this.PressButton())
        {
            return;
        }
        this.isButtonCanPress = false;

        LevelView.instance.CloseView(LevelViewClickType.Start);
    }

    private bool PressButton()
    {
        return this.isButtonCanPress;
    }

    /// <summary>
    /// Items at level 5 stop here, except weapons that can still evolve. Mathf.Min keeps the price
    /// lookup at level 5 or below; for a weapon at level 5 the else branch sells weapon id+1
    /// instead.
    /// </summary>
    public void OnClickUpgrade()
    {
        if (!this.PressButton())
        {
            return;
        }
        this.isButtonCanPress = false;
        if ((DataItemCenter.GetItemLevel(this.m_indexID) >= 5) && !DataItemCenter.CheckItemTag(this.m_indexID, "weapon"))
        {
            return;
        }

        if ((DataItemCenter.GetItemLevel(this.m_indexID) >= 5) && (DataItemCenter.CheckItemTag(this.m_indexID, "weapon") && (DataCenter.GetDataWeapon(this.m_indexID).classLevel == 2)))
        {
            return;
        }

        int itemLevel;
        if (DataItemCenter.CheckItemTag(this.m_indexID, "avatar"))
        {
            itemLevel = DataItemCenter.GetItemLevel(this.m_indexID);
            DataRoleLevelVO roleLevel = UpgradeView.GetRoleLevel(this.m_indexID, Mathf.Min(5, itemLevel + 1));
            // The current level, not the target level, is passed as the level argument; onBuy adds
            // the one level.
            SDKBuy.instance.ItemBuy(this.m_indexID, itemLevel, roleLevel.price, UpgradeType.UPGRADE, new SDKBuyHandle(this.onBuy), PayPos.PosInBuyRoleFragUI);
        }
        else if (DataItemCenter.CheckItemTag(this.m_indexID, "snowboard"))
        {
            itemLevel = DataItemCenter.GetItemLevel(this.m_indexID);
            DataSnowboardLevelVO snowLevel = UpgradeView.GetSnowLevel(this.m_indexID, Mathf.Min(5, itemLevel + 1));
            SDKBuy.instance.ItemBuy(this.m_indexID, itemLevel, snowLevel.price, UpgradeType.UPGRADE, new SDKBuyHandle(this.onBuy), PayPos.PosInBuyRoleFragUI);
        }
        else
        {
            itemLevel = DataItemCenter.GetItemLevel(this.m_indexID);
            DataWeaponLevelVO weaponLevel = UpgradeView.GetWeaponLevel(this.m_indexID, Mathf.Min(5, itemLevel + 1));
            if (itemLevel < 5)
            {
                SDKBuy.instance.ItemBuy(this.m_indexID, itemLevel, weaponLevel.price, UpgradeType.UPGRADE, new SDKBuyHandle(this.onBuy), PayPos.PosInBuyRoleFragUI);
            }
            else
            {
                SDKBuy.instance.ItemBuy(this.m_indexID + 1, 1, UpgradeView.GetWeaponLevel(this.m_indexID + 1, 1).price, new SDKBuyHandle(this.onBuyEvolution), PayPos.PosInBuyRoleFragUI);
            }
        }
    }

    /// <summary>
    /// A single upgrade adds exactly one level, then rebuilds the view for the new level.
    /// </summary>
    private void onBuy(bool isSucceess)
    {
        if (isSucceess)
        {
            this.isSucceed = true;
            DataItemCenter.AddItemLevel(this.m_indexID, 1);
            ChangeDataSelectView();
            this.initView(this.m_indexID, this.isRoll);
        }
        this.isButtonCanPress = true;
    }

    /// <summary>
    /// Evolution switches the current weapon to id+1 (stored as a float), gives one of it, and
    /// calls initView with the new id. That call also moves m_indexID to id+1 for any later clicks.
    /// </summary>
    private void onBuyEvolution(bool _isSucceess)
    {
        if (_isSucceess)
        {
            this.isSucceed = true;
            GameDataManager.setVal(G_DataType.CURRENT_WEAPON, (float)(this.m_indexID + 1));
            DataItemCenter.SetItemCount(this.m_indexID + 1, 1);
            ChangeDataSelectView();
            this.initView(this.m_indexID + 1, this.isRoll);
        }
        this.isButtonCanPress = true;
    }

    /// <summary>
    /// The back action goes through the same path as the close button, including the press check.
    /// </summary>
    protected override void OnBack()
    {
        this.OnClickClose();
    }
}
