/*
 * Runs an upgrade panel for one item, m_indexID, whose kind m_panelIndex picks: 1 uses role level
 * data, 2 snowboard data and 3 weapon data. initPanel(index, id) loads the current and next level
 * records through GetRoleLevel, GetSnowLevel or GetWeaponLevel and hands them to m_item. It then
 * calls sync_button, which sets the price sprite, amounts, label texts and button layout from a
 * PayConfigItem. Button handlers buy through SDKBuy.instance.ItemBuy. Their success callbacks
 * change the stored level, or move to the next weapon id, and call initPanel again so the display
 * follows. The static instance is set in Awake and is read by the second initPanel overload and by
 * the static sync_showInfo.
 */
using UnityEngine;

public class UpgradeView : BaseTweenView
{
    /// <summary>
    /// Set in Awake. It is static so that sync_showInfo, a static method, can reach the live
    /// panel's positions and xieGang.
    /// </summary>
    public static UpgradeView instance;
    public upgradeItem m_item;
    /// <summary>
    /// The value 1, 2 or 3 selects the data kind in every switch below. Any other value makes those
    /// switches do nothing.
    /// </summary>
    public int m_panelIndex;

    /// <summary>
    /// Set to true by OnClickOpenShop and OnClickBackToSelect, and nothing shown here resets it.
    /// After either one runs once, both return early.
    /// </summary>
    public bool isBackClick = false;

    /// <summary>
    /// For weapons, the value 0 is replaced by 1100 before most lookups. onEvolutionWeapon
    /// increments it to move to the evolved weapon's id.
    /// </summary>
    public int m_indexID;

    public UISprite m_payKind;
    public UISprite fragmentSprite;
    public UINum fragmentLable;
    public UISprite xieGang;

    public UINum m_upgradeMoney;
    public UISprite m_payInfo;

    public UINum m_coin;
    public UINum m_diamond;
    public GameObject m_oneKey;
    public UISprite m_oneKeyLable;

    public UILabel rmbLable;
    public UILabel oneKeyUpgradeRmbLable;
    public UILabel upgradeRmbLable;
    public GameObject yellowEvoParticle;
    public GameObject greenEvoParticle;
    /// <summary>
    /// m_upgradeMoney is moved between originalPosition and fragmentPosition. fragmentPosition is
    /// used when the price is in fragments, next to the owned count and xieGang; originalPosition
    /// is used otherwise.
    /// </summary>
    public Vector3 originalPosition;
    public Vector3 fragmentPosition;

    /// <summary>
    /// Goes through OnClickBackToSelect so the isBackClick guard also covers the back action.
    /// </summary>
    protected override void OnBack()
    {
        OnClickBackToSelect();
    }

    #region 按钮状态

    /// <summary>
    /// Rebuilds the pay area from the stored level. When none of the item is held, it prices the
    /// current level. When the item is held below its cap, it prices level + 1. At the cap it hides
    /// the price widgets and shows the 已满级 button. In each priced branch, a positive priceInMoney
    /// puts m_payInfo at x 0 with a money price; any other price puts it at x 58 and shows the
    /// amount through ShowPayKind or sync_showInfo.
    /// </summary>
    private void sync_button()
    {
        // Set on every call from charge item 10's money. The max-level branches below clear it
        // again through ClosePayKind.
        UILocalData.SetButtonAdvanceTxt(oneKeyUpgradeRmbLable, PaymentManager.instance.getChargeItem(10).money, "一键满级需要{0}元");
        int level;
        DataRoleLevelVO dataLevel;
        PayConfigItem config;
        switch (m_panelIndex)
        {
            case 1:
                level = DataItemCenter.GetItemLevel(m_indexID);
                // A count of 0 means the item is not held, so the price for the current level is
                // shown instead of the next one.
                if (DataItemCenter.GetItemCount(m_indexID) == 0)
                {
                    UILocalData.SetPayButton(ButtonType.升级, null, m_payInfo);

                    dataLevel = GetRoleLevel(m_indexID, level);
                    config = PayConfigManager.getPayConfig(dataLevel.price);
                    // A money price takes priority over the fragment and other price fields in
                    // this check.
                    if (config.priceInMoney > 0)
                    {
                        m_payInfo.transform.localPosition = new Vector3(0, 2, 0);
                        UILocalData.ShowPayKind(config, m_payKind, rmbLable, UILocalData.rmbDscTxt, m_upgradeMoney, null);
                        UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                    }
                    else
                    {
                        m_payInfo.transform.localPosition = new Vector3(58, 2, 0);
                        // For a fragment price, the amount moves aside to fragmentPosition and the
                        // extra text shows charge item 28's money.
                        if (config.priceInFragment > 0)
                        {
                            m_upgradeMoney.transform.localPosition = fragmentPosition;
                            UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, PaymentManager.instance.getChargeItem(28).money, "购买当前碎片需要{0}元");
                        }
                        else
                        {
                            m_upgradeMoney.transform.localPosition = originalPosition;
                            UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                        }
                        UILocalData.ShowPayKind(config, m_payKind, m_upgradeMoney, null, fragmentLable, null, xieGang.gameObject);
                    }

                }
                else
                {
                    // Level 5 is the role's cap. At the cap nothing is priced and the one-key
                    // button is hidden.
                    if (level == 5)
                    {
                        UILocalData.ClosePayKind(m_payKind, m_upgradeMoney, null, rmbLable, fragmentLable, null, xieGang.gameObject, oneKeyUpgradeRmbLable, upgradeRmbLable);

                        UILocalData.SetPayButton(ButtonType.已满级, null, m_payInfo);
                        UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                        m_payInfo.transform.localPosition = new Vector3(0, 2, 0);
                        m_oneKey.SetActive(false);
                    }
                    else
                    {
                        UILocalData.SetPayButton(ButtonType.升级, null, m_payInfo);
                        // Both branches below overwrite this position: the final x is 0 for money
                        // prices and 58 otherwise.
                        m_payInfo.transform.localPosition = new Vector3(58, 2, 0);

                        dataLevel = GetRoleLevel(m_indexID, level + 1);
                        config = PayConfigManager.getPayConfig(dataLevel.price);
                        if (config.priceInMoney > 0)
                        {
                            m_payInfo.transform.localPosition = new Vector3(0, 2, 0);
                            UILocalData.ShowPayKind(config, m_payKind, rmbLable, UILocalData.rmbDscTxt, m_upgradeMoney, null);
                            UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                        }
                        else
                        {
                            m_payInfo.transform.localPosition = new Vector3(58, 2, 0);
                            if (config.priceInFragment > 0)
                            {
                                m_upgradeMoney.transform.localPosition = fragmentPosition;
                                UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, PaymentManager.instance.getChargeItem(28).money, "购买当前碎片需要{0}元");
                            }
                            else
                            {
                                m_upgradeMoney.transform.localPosition = originalPosition;
                                UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                            }
                            UILocalData.ShowPayKind(config, m_payKind, m_upgradeMoney, null, fragmentLable, null, xieGang.gameObject);
                        }
                    }
                }
                break;
            case 2:
                level = DataItemCenter.GetItemLevel(m_indexID);
                if (DataItemCenter.GetItemCount(m_indexID) == 0)
                {
                    UILocalData.SetPayButton(ButtonType.升级, null, m_payInfo);
                    m_payInfo.transform.localPosition = new Vector3(58, 2, 0);

                    DataSnowboardLevelVO dataLevel2 = GetSnowLevel(m_indexID, level);
                    config = PayConfigManager.getPayConfig(dataLevel2.price);
                    // Unlike the held-item branches, this uses sync_showInfo, which also shows the
                    // fragment sprite and owned count and tracks them in the static fields.
                    sync_showInfo(config, m_payKind, m_upgradeMoney, fragmentSprite, fragmentLable);
                }
                else
                {
                    if (level == 5)
                    {
                        UILocalData.ClosePayKind(m_payKind, m_upgradeMoney, null, rmbLable, fragmentLable, null, xieGang.gameObject, oneKeyUpgradeRmbLable, upgradeRmbLable);
                        UILocalData.SetPayButton(ButtonType.已满级, null, m_payInfo);
                        UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                        m_payInfo.transform.localPosition = new Vector3(0, 2, 0);
                        m_oneKey.SetActive(false);
                    }
                    else
                    {
                        UILocalData.SetPayButton(ButtonType.升级, null, m_payInfo);
                        m_payInfo.transform.localPosition = new Vector3(58, 2, 0);
                        // The one-key button is shown again here, so a board below level 5
                        // displays it even after the max-level branch hid it.
                        m_oneKey.SetActive(true);

                        DataSnowboardLevelVO dataLevel2 = GetSnowLevel(m_indexID, level + 1);
                        config = PayConfigManager.getPayConfig(dataLevel2.price);
                        if (config.priceInMoney > 0)
                        {
                            m_payInfo.transform.localPosition = new Vector3(0, 2, 0);
                            UILocalData.ShowPayKind(config, m_payKind, rmbLable, UILocalData.rmbDscTxt, m_upgradeMoney, null);
                            UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                        }
                        else
                        {
                            m_payInfo.transform.localPosition = new Vector3(58, 2, 0);
                            if (config.priceInFragment > 0)
                            {
                                m_upgradeMoney.transform.localPosition = fragmentPosition;
                                UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, PaymentManager.instance.getChargeItem(28).money, "购买当前碎片需要{0}元");
                            }
                            else
                            {
                                m_upgradeMoney.transform.localPosition = originalPosition;
                                UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                            }
                            UILocalData.ShowPayKind(config, m_payKind, m_upgradeMoney, null, fragmentLable, null, xieGang.gameObject);
                        }
                    }
                }
                break;
            case 3:
                // Weapon id 0 is mapped to 1100 before any weapon lookup, the same mapping used
                // across this class.
                if (m_indexID == 0) m_indexID = 1100;
                level = DataItemCenter.GetItemLevel(m_indexID);
                DataWeaponLevelVO dataWeaponLevel;
                if (DataItemCenter.GetItemCount(m_indexID) == 0)
                {
                    UILocalData.SetPayButton(ButtonType.升级, null, m_payInfo);
                    m_payInfo.transform.localPosition = new Vector3(58, 2, 0);
                    dataWeaponLevel = GetWeaponLevel(m_indexID, level);
                    sync_showInfo(PayConfigManager.getPayConfig(dataWeaponLevel.price), m_payKind, m_upgradeMoney, fragmentSprite, fragmentLable);
                }
                else
                {
                    // A weapon is fully finished only at level 5 with classLevel 2 or more. Level
                    // 5 with a lower classLevel falls to the evolution branch below.
                    if (level == 5 && DataCenter.GetDataWeapon(m_indexID).classLevel >= 2)
                    {
                        UILocalData.ClosePayKind(m_payKind, m_upgradeMoney, null, rmbLable, fragmentLable, null, xieGang.gameObject, oneKeyUpgradeRmbLable, upgradeRmbLable);
                        UILocalData.SetPayButton(ButtonType.已满级, null, m_payInfo);
                        UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                        m_payInfo.transform.localPosition = new Vector3(0, 2, 0);
                        m_oneKey.SetActive(false);

                        // Hides any fragment widgets that an earlier sync_showInfo left visible,
                        // and clears the statics so the next sync_showInfo call does not try to
                        // hide them again.
                        if (tempUISprite != null)
                        {
                            fragmentSprite.gameObject.SetActive(false);
                            fragmentLable.gameObject.SetActive(false);
                            xieGang.gameObject.SetActive(false);
                            tempUISprite = null;
                            tempUILable = null;
                        }
                    }
                    else
                    {
                        // Evolution case: both buttons show 進阶 with text built from charge item
                        // 21's money, and both evolution particles are turned on.
                        if (level == 5 && DataCenter.GetDataWeapon(m_indexID).classLevel < 2)
                        {
                            greenEvoParticle.SetActive(true);
                            yellowEvoParticle.SetActive(true);
                            UILocalData.ClosePayKind(m_payKind, m_upgradeMoney, null, rmbLable, fragmentLable, null, xieGang.gameObject);


                            UILocalData.SetPayButton(ButtonType.进阶, null, m_payInfo);
                            UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, PaymentManager.instance.getChargeItem(21).money, "进阶需要{0}元");

                            // The evolved weapon is read as id m_indexID + 1 at level 1, the same
                            // rule that GetWeaponLevel's level 6 and onEvolutionWeapon follow.
                            dataWeaponLevel = GetWeaponLevel(m_indexID + 1, 1);

                            UILocalData.SetPayButton(ButtonType.进阶, null, m_oneKeyLable);
                            UILocalData.SetButtonAdvanceTxt(oneKeyUpgradeRmbLable, PaymentManager.instance.getChargeItem(21).money, "进阶需要{0}元");
                        }
                        else
                        {
                            // A normal upgrade turns the particles off so they do not stay on from
                            // an earlier evolution display.
                            yellowEvoParticle.SetActive(false);
                            greenEvoParticle.SetActive(false);

                            UILocalData.SetPayButton(ButtonType.升级, null, m_payInfo);
                            UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);

                            dataWeaponLevel = GetWeaponLevel(m_indexID, level + 1);

                            UILocalData.SetPayButton(ButtonType.一键满级, null, m_oneKeyLable);
                        }
                        
                        
                        // Runs for both evolution and normal upgrade. The price below comes from
                        // whichever dataWeaponLevel the branch above chose.
                        m_payInfo.transform.localPosition = new Vector3(58, 2, 0);
                        m_oneKey.SetActive(true);

                        config = PayConfigManager.getPayConfig(dataWeaponLevel.price);
                        if (config.priceInMoney > 0)
                        {
                            m_payInfo.transform.localPosition = new Vector3(0, 2, 0);
                            UILocalData.ShowPayKind(config, m_payKind, rmbLable, UILocalData.rmbDscTxt, m_upgradeMoney, null);
                            UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                        }
                        else
                        {
                            m_payInfo.transform.localPosition = new Vector3(58, 2, 0);

                            if (config.priceInFragment > 0)
                            {
                                m_upgradeMoney.transform.localPosition = fragmentPosition;
                                UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, PaymentManager.instance.getChargeItem(28).money, "购买当前碎片需要{0}元");
                            }
                            else
                            {
                                m_upgradeMoney.transform.localPosition = originalPosition;
                                UILocalData.SetButtonAdvanceTxt(upgradeRmbLable, 0, null, false);
                            }

                            UILocalData.ShowPayKind(config, m_payKind, m_upgradeMoney, null, fragmentLable, null, xieGang.gameObject);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    #endregion

    #region 数据整合
    /// <summary>
    /// Maps level 1 to 5 onto the matching levelNId field of the board record and loads that level
    /// record. For example, level 3 reads data.level3Id. Any other level leaves levelId at 0, so
    /// the record for id 0 is requested.
    /// </summary>
    public static DataSnowboardLevelVO GetSnowLevel(int id, int level)
    {
        int levelId = 0;
        DataSnowboardVO data = DataCenter.GetDataSnowboard(id);
        switch (level)
        {
            case 1:
                levelId = data.level1Id;
                break;
            case 2:
                levelId = data.level2Id;
                break;
            case 3:
                levelId = data.level3Id;
                break;
            case 4:
                levelId = data.level4Id;
                break;
            case 5:
                levelId = data.level5Id;
                break;
        }
        return DataCenter.GetDataSnowboardLevel(levelId);
    }

    /// <summary>
    /// Same lookup as GetSnowLevel, applied to role records. Levels outside 1 to 5 request level id
    /// 0.
    /// </summary>
    public static DataRoleLevelVO GetRoleLevel(int id, int level)
    {
        int levelId = 0;
        DataRoleVO data = DataCenter.GetDataRole(id);
        switch (level)
        {
            case 1:
                levelId = data.level1Id;
                break;
            case 2:
                levelId = data.level2Id;
                break;
            case 3:
                levelId = data.level3Id;
                break;
            case 4:
                levelId = data.level4Id;
                break;
            case 5:
                levelId = data.level5Id;
                break;
        }
        return DataCenter.GetDataRoleLevel(levelId);
    }

    /// <summary>
    /// Same lookup for weapons, with id 0 read as 1100 and one extra case. Level 6 stands for the
    /// next class: when classLevel is below 2 it resolves level 1 of weapon id + 1; otherwise it
    /// returns null. For example, GetWeaponLevel(1100, 6) with classLevel 0 gives the record of
    /// GetWeaponLevel(1101, 1).
    /// </summary>
    public static DataWeaponLevelVO GetWeaponLevel(int id, int level)
    {
        if (id == 0)
            id = 1100;
        int levelId = 0;
        DataWeaponVO data = DataCenter.GetDataWeapon(id);
        switch (level)
        {
            case 1:
                levelId = data.level1Id;
                break;
            case 2:
                levelId = data.level2Id;
                break;
            case 3:
                levelId = data.level3Id;
                break;
            case 4:
                levelId = data.level4Id;
                break;
            case 5:
                levelId = data.level5Id;
                break;
            case 6:
                if (data.classLevel < 2)
                    levelId = GetWeaponLevel(id + 1, 1).id;
                else
                    return null;
                break;
        }
        return DataCenter.GetDataWeaponLevel(levelId);
    }
    #endregion

    #region 初始化
    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="index">角色1装备2板3武器</param>
    public void initPanel(int index, int id)
    {
        // Stores the item id and kind, loads the current and next level records, shows them
        // through the three-argument overload, and then refreshes the buttons.
        m_indexID = id;
        m_panelIndex = index;
        int level;
        switch (m_panelIndex)
        {
            case 1:
                // The level is read for the item id held in GameDataManager's global role value,
                // not for m_indexID. The next record is passed only while level + 1 stays within
                // 5, so a level-5 role gets null as second.
                level = DataItemCenter.GetItemLevel(GameDataManager.getVali(G_DataType.角色_全局数据, false));
                // Calls through the static instance, so Awake must already have run on the live
                // panel.
                instance.initPanel(m_panelIndex, GetRoleLevel(m_indexID, level), level + 1 <= 5 ? GetRoleLevel(m_indexID, level + 1) : null);
                break;
            case 2:
                level = DataItemCenter.GetItemLevel(GameDataManager.getVali(G_DataType.滑板_全局数据, false));
                instance.initPanel(m_panelIndex, GetSnowLevel(m_indexID, level), level + 1 <= 5 ? GetSnowLevel(m_indexID, level + 1) : null);
                break;
            case 3:
                int current_InPack = GameDataManager.getVali(G_DataType.武器_全局数据, false);
                // A stored weapon value of 0 is read as id 1100 here as well.
                if (current_InPack == 0)
                    current_InPack = 1100;
                level = DataItemCenter.GetItemLevel(current_InPack);
                // Weapons allow a next level of 6, so a level-5 weapon still gets a second record.
                // That record is the evolved weapon's level 1, or null when classLevel is 2 or
                // more.
                instance.initPanel(m_panelIndex, GetWeaponLevel(m_indexID, level), level + 1 <= 6 ? GetWeaponLevel(m_indexID, level + 1) : null);
                break;
            default:
                break;
        }
        // Runs last so the buttons reflect the same stored level that m_item was just given.
        sync_button();
    }


    protected override void OnUpdate()
    {
        // The coin and diamond counts are refreshed on every update, so purchases made elsewhere
        // appear without reopening the panel.
        base.OnUpdate();
        sync_coinAndDiamond();
    }


    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="index">角色1装备2板3武器</param>
    public void initPanel(int index, DataEquipLevelVO first, DataEquipLevelVO second)
    {
        // Casts first and second to the kind's own level type. A record of a different type
        // becomes null through as. For weapons, id 0 is again read as 1100 before m_item receives
        // it.
        m_panelIndex = index;
        switch (index)
        {
            case 1:
                m_item.initRoleItem(first as DataRoleLevelVO, second as DataRoleLevelVO, 10, m_indexID, false);
                break;
            case 2:
                m_item.initBoardItem(first as DataSnowboardLevelVO, second as DataSnowboardLevelVO, 10, m_indexID, false);
                break;
            case 3:
                if (m_indexID == 0) m_indexID = 1100;
                m_item.initWeaponItem(first as DataWeaponLevelVO, second as DataWeaponLevelVO, 10, m_indexID, false);
                break;
            default:
                break;
        }
    }
    #endregion

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The fragment sprite and count label that the last sync_showInfo call made visible. They are
    /// shared by all callers, so each call can hide the previous call's widgets.
    /// </summary>
    static UISprite tempUISprite = null;
    static GameObject tempUILable = null;
    /// <summary>
    /// Shows a price on sp and num. Fragments are checked first, then money, then diamonds, and
    /// coins are the fallback even when the coin price is 0. For example, prices of 0 fragments, 0
    /// money and 30 diamonds set num to 30 and sp to sprite "18". When fragment widgets are passed,
    /// they are shown with the held count and remembered in the statics.
    /// </summary>
    public static void sync_showInfo(PayConfigItem item, UISprite sp
        , UINum num, UISprite _fragmentSprite = null, UINum _fragmentLable = null)
    {
        // Clears what the previous call showed and puts num back at originalPosition before the
        // new price is applied.
        if (tempUISprite != null)
        {
            tempUISprite.gameObject.SetActive(false);
            tempUILable.gameObject.SetActive(false);
            tempUISprite = null;
            tempUILable = null;
            if (instance != null)
            {
                num.transform.localPosition = instance.originalPosition;
                instance.xieGang.gameObject.SetActive(false);
            }
        }
        if (item.priceInFragment > 0)
        {
            // The pay sprite takes the fragment item's own sprite, so the price reads in units of
            // that fragment.
            Item itemFragment = DataItemCenter.GetItem(item.buyInFragmentId);
            sp.spriteName = itemFragment.spriteName;
            if (_fragmentSprite != null)
            {
                _fragmentSprite.spriteName = itemFragment.spriteName;
                int itmeCountInPack = DataItemCenter.GetItemCount(itemFragment.itemId);
                _fragmentSprite.gameObject.SetActive(true);
                tempUISprite = _fragmentSprite;
                // _fragmentLable is used without a check, so any caller passing _fragmentSprite
                // must also pass it.
                _fragmentLable.gameObject.SetActive(true);
                tempUILable = _fragmentLable.gameObject;
                _fragmentLable.SetValue(itmeCountInPack);
                if (instance != null)
                {
                    instance.xieGang.gameObject.SetActive(true);
                    num.transform.localPosition = instance.fragmentPosition;
                }
            }
            num.SetValue(item.priceInFragment);
        }
        else if (item.priceInMoney > 0)
        {
            // The cast drops any fractional part of the money price.
            num.SetValue((int)item.priceInMoney);
            sp.spriteName = "common_priceUtil";
        }
        else if (item.priceInDiamond > 0)
        {
            num.SetValue(item.priceInDiamond);
            sp.spriteName = "18";
        }
        else
        {
            num.SetValue(item.priceInCoin);
            sp.spriteName = "15";
        }
    }


    public void OnClickOpenShop()
    {
        // Only the first of this or OnClickBackToSelect takes effect, because isBackClick stays
        // set.
        if (isBackClick) return;
        isBackClick = true;
        UIManager.OpenView("ShopView", "UpgradeView");
    }

    private void Start()
    {
        // The camera enters the upgrade view before the show tween starts.
        PortMgr.portGame.CameraUpgradeEnter();
        ShowTweenInvoke();
        sync_coinAndDiamond();
    }

    void sync_coinAndDiamond()
    {
        // The coin and diamond displays are filled from item counts 2 and 1 respectively.
        m_coin.SetValue(DataItemCenter.GetItemCount(2));
        m_diamond.SetValue(DataItemCenter.GetItemCount(1));
    }

    /// <summary>
    /// Starts an upgrade purchase. At level 5, only a weapon with classLevel below 2 does anything:
    /// it buys evolution into id m_indexID + 1 with onEvolutionWeapon. Below level 5, it buys the
    /// next level's price with onBuy, passing the current level and UpgradeType.UPGRADE. For
    /// example, a role at level 3 is charged the price of GetRoleLevel(id, 4).
    /// </summary>
    public void UseUpGradeButton()
    {
        int level = DataItemCenter.GetItemLevel(m_indexID);
        if (level + 1 > 5)
        {
            if (m_panelIndex == 3)
            {
                if (m_indexID == 0) m_indexID = 1100;
                DataWeaponVO dataWeapon = DataCenter.GetDataWeapon(m_indexID);
                if (dataWeapon.classLevel < 2)
                {
                    DataWeaponLevelVO weapon = GetWeaponLevel(m_indexID + 1, 1);
                    SDKBuy.instance.ItemBuy(m_indexID + 1, 1, weapon.price, onEvolutionWeapon);
                }
            }
        }
        else
        {
            switch (m_panelIndex)
            {
                     case 1:
                     // Mathf.Min keeps the requested level within the 1 to 5 range that the level
                     // lookups handle.
                     DataRoleLevelVO roleLevel = GetRoleLevel(m_indexID, Mathf.Min(5, level + 1));
                     SDKBuy.instance.ItemBuy(m_indexID, level, roleLevel.price, UpgradeType.UPGRADE, onBuy);
                     break;
                 case 2:
                     DataSnowboardLevelVO snowLevel = GetSnowLevel(m_indexID, Mathf.Min(5, level + 1));
                     SDKBuy.instance.ItemBuy(m_indexID, level, snowLevel.price, UpgradeType.UPGRADE, onBuy);
                     break;
                 case 3:
                     if (m_indexID == 0) m_indexID = 1100;
                     DataWeaponLevelVO weaponLevel = GetWeaponLevel(m_indexID, Mathf.Min(5, level + 1));
                     SDKBuy.instance.ItemBuy(m_indexID, level, weaponLevel.price, UpgradeType.UPGRADE, onBuy);
                     break;
                 default:
                     break;
            }
        }
    }

    void upgradeRole()
    {
    }

    public void onBuy(bool isSueccees)
    {
        // A failed purchase changes nothing.
        if (isSueccees)
        {
            if (m_panelIndex == 3 && m_indexID == 0)
            {
                m_indexID = 1100;
            }
            if (m_panelIndex == 3)
            {
                // For weapons, the equipped weapon is reset from the global weapon value before
                // the level is raised.
                PortMgr.portGame.ResetWeapon(GameDataManager.getVali(G_DataType.武器_全局数据, false));
            }

            int level = DataItemCenter.GetItemLevel(m_indexID);
            // Raises the stored level by exactly one, then rebuilds the panel from that new level.
            DataItemCenter.SetItemLevel(m_indexID, level + 1);

            initPanel(m_panelIndex, m_indexID);

            UpgradeParticle.instance.ShowParticle();
            sync_coinAndDiamond();
        }
    }

    public void onEvolutionWeapon(bool isSueccees)
    {
        if (isSueccees)
        {
            // Stores the evolved id as the global weapon before the reset, so ResetWeapon reads
            // the new id.
            GameDataManager.setVal(G_DataType.武器_全局数据, m_indexID + 1);
            PortMgr.portGame.ResetWeapon(GameDataManager.getVali(G_DataType.武器_全局数据, false));
            m_indexID++;
            // A count of 1 makes sync_button treat the evolved weapon as held, so its next level
            // is priced instead of its current one.
            DataItemCenter.SetItemCount(m_indexID, 1);

            initPanel(m_panelIndex, m_indexID);

            UpgradeParticle.instance.ShowParticle();
            sync_coinAndDiamond();
        }
    }

    void onBuyKey(bool isSuceess)
    {
        if (isSuceess)
        {
            if (m_panelIndex == 3 && m_indexID == 0)
            {
                m_indexID = 1100;
            }
            if (m_panelIndex == 3)
            {
                PortMgr.portGame.ResetWeapon(GameDataManager.getVali(G_DataType.武器_全局数据, false));
            }

            // One-key upgrade sets the level straight to 5, whatever the earlier level was.
            DataItemCenter.SetItemLevel(m_indexID, 5);

            initPanel(m_panelIndex, m_indexID);

            UpgradeParticle.instance.ShowParticle();
            sync_button();
        }
    }

    /// <summary>
    /// Buys the one-key upgrade at the price of prop buy level 16, 17 or 18 for role, board or
    /// weapon. A weapon already at level 5 or more with classLevel below 2 is evolved instead,
    /// through the same purchase path as UseUpGradeButton.
    /// </summary>
    public void UseOneKeyUpgrade()
    {
        switch (m_panelIndex)
        {
            case 1:
                SDKBuy.instance.ItemBuy(m_indexID, 5, DataCenter.GetPropBuyLevel(16).price, UpgradeType.ONE_KEY_UPGRADE, onBuyKey);
                break;
            case 2:
                SDKBuy.instance.ItemBuy(m_indexID, 5, DataCenter.GetPropBuyLevel(17).price, UpgradeType.ONE_KEY_UPGRADE, onBuyKey);
                break;
            case 3:
                if (m_panelIndex == 3 && m_indexID == 3) m_indexID = 1100;
                DataWeaponVO dataWeapon = DataCenter.GetDataWeapon(m_indexID);
                if (dataWeapon.classLevel < 2
                    && DataItemCenter.GetItemLevel(m_indexID) >= 5)
                {
                    DataWeaponLevelVO weapon = GetWeaponLevel(m_indexID + 1, 1);
                    SDKBuy.instance.ItemBuy(m_indexID + 1, 1, weapon.price, onEvolutionWeapon);
                }
                else
                    SDKBuy.instance.ItemBuy(m_indexID, 5, DataCenter.GetPropBuyLevel(18).price, UpgradeType.ONE_KEY_UPGRADE, onBuyKey);
                break;
            default:
                break;
        }
    }

    public void OnClickBackToSelect()
    {
        if (isBackClick) return;
        isBackClick = true;
        // The hide tween starts first. HideTweenEnd closes this view once it finishes.
        HideTween();
        UIManager.OpenView("SelectView", "UpgradeView");
        // panelIndex is written after OpenView, which relies on SelectView.instance being
        // available by then.
        SelectView.instance.panelIndex = m_panelIndex;
    }

    protected override void HideTweenEnd()
    {
        // After the hide tween, the camera leaves the upgrade position and the view is closed.
        base.HideTweenEnd();
        PortMgr.portGame.CameraUpgradeOut();
        UIManager.CloseView("UpgradeView");
    }
}
