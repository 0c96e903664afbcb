/*
 * Shows a purchase popup for a selected role, snowboard or weapon the player does not own, before
 * a game starts. init fills the name, icon, quality sprite and price label for category 1, 2 or 3,
 * and rejects id 0 or the item currently on trial. Declining or buying moves the same view on to
 * the next unowned selection instead of closing it. Once nothing is left to offer, HideTween runs,
 * and HideTweenEnd passes the declined-category flags to UILocalData, starts the game through
 * SelectView, and closes the view by name.
 */
using UnityEngine;
using HuaXue.Item;

public class GetToBuyView: BaseTweenView
{

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static GetToBuyView instance=null;

    public UISprite HeadIcon;
    private int m_panel;
    /// <summary>
    /// The item currently offered; OnClickBuy prices and buys it, and OnBuy marks it owned.
    /// </summary>
    private int m_indexID;
    public UISprite m_quality;
    public UILabel m_name;

    private int id;
	public UILabel buyAdLable;

    /// <summary>
    /// Each flag records that the player declined that category. OnBuy stops offering it again, and
    /// HideTweenEnd copies it to UILocalData.
    /// </summary>
    bool randomRole = false;
    bool randomSnowboard = false;
    bool randomWeapon = false;

    /// <summary>
    /// Category last shown by init; OnClickReturn uses it to decide which later categories still
    /// need checking.
    /// </summary>
    int showPanel = 0;

    public void Awake() 
	{
		instance = this;
	}

    void Start()
    {
        ShowTweenStart();
        SelectView.instance.oneKeyActiveButton.SetActive(false);
    }
    
    /// <summary>
    /// Returns false without changing the view when id is 0, or when a trial is running for this
    /// same id; callers then try the next category. The label price always comes from level 1 data.
    /// </summary>
    public bool init(int panel, int id)
    {
        if (id == 0) return false;
        if (TrySystem.instance.ContinueTry())
        {
            if (TrySystem.instance.GetTryItem() == id)
            {
                return false;
            }
        }

        m_panel = panel;
        m_indexID = id;
        switch (panel)
        {
            case 1:
                DataRoleVO r = DataCenter.GetDataRole(id);
                DataRoleLevelVO l = UpgradeView.GetRoleLevel(id, 1);
                CheckPayType(l.price);
                m_name.text = r.name;
                // Role icon suffix is the id minus 100, e.g. id 103 gives sj-tou-xiang-3.
                HeadIcon.spriteName = ("sj-tou-xiang-" + (r.id - 100));
                m_quality.spriteName = SelectView.qualityToString(r.quality);
                showPanel = 1;
                break;
            case 2:
                DataSnowboardVO s = DataCenter.GetDataSnowboard(id);
                DataSnowboardLevelVO sl = UpgradeView.GetSnowLevel(id, 1);
                CheckPayType(sl.price);
                m_name.text = s.name;
                // Snowboard icon suffix is the id minus 960, e.g. id 961 gives sj-huaban-xiang-1.
                HeadIcon.spriteName = ("sj-huaban-xiang-" + (id - 960));
                m_quality.spriteName = SelectView.qualityToString(s.quality);
                showPanel = 2;
                break;
            case 3:
                if (id == 0) return false;
                DataWeaponVO w = DataCenter.GetDataWeapon(id);
                DataWeaponLevelVO wl = UpgradeView.GetWeaponLevel(id, 1);
                CheckPayType(wl.price);
                m_name.text = w.name;
                HeadIcon.spriteName = ("sj-weapon-" + id);
                m_quality.spriteName = SelectView.qualityToString(w.quality);
                showPanel = 3;
                break;
        }
        return true;
    }

    protected override void OnBack()
    {
        OnClickReturn();
    }

    /// <summary>
    /// Set only when the offer chain finishes; without it, HideTweenEnd just closes the view and
    /// does not start the game.
    /// </summary>
    bool isClickBuy = false;

    protected override void HideTween()
    {
        base.HideTween();
    }

    protected override void HideTweenEnd()
    {
        if (isClickBuy)
        {
            if (randomRole) UILocalData.randomRole = true;
            if (randomSnowboard) UILocalData.randomSnowboard = true;
            if (randomWeapon) UILocalData.randomWeapon = true;
            SelectView.instance.isForceInGame = true;
            SelectView.instance.clickType = SelectViewClickType.None;
            // A startButtonIndex of 0 calls OnClickStart; any other value calls
            // OnClickLevelActivity.
            if (SelectView.instance.startButtonIndex == 0) SelectView.instance.OnClickStart();
            else SelectView.instance.OnClickLevelActivity();
        }
        UIManager.CloseView("GetToBuyView");
    }

    public void OnClickReturn()
    {
        // Ignored until the show tween ends and after hiding starts, so repeated taps cannot
        // advance the chain twice.
        if (!isShowEnd || isHideStart) return;
        int id;
        // Declining a role offers an unowned selected snowboard, then an unowned weapon. If init
        // accepts one, the view stays open on it.
        if (showPanel == 1)
        {
            randomRole = true;
            if (DataItemCenter.GetItemCount(GameDataManager.getVali(G_DataType.selectSnowboard)) <= 0)
            {
                id = GameDataManager.getVali(G_DataType.selectSnowboard);
                if (init(2, id)) return;
            }
            id = GameDataManager.getVali(G_DataType.selectWeapon);
            // Weapon id 0 is skipped, matching init's rejection of 0.
            if (id != 0)
            {
                if (DataItemCenter.GetItemCount(id) <= 0)
                {
                    if (init(3, id)) return;
                }
            }
        }
        if (showPanel == 2)
        {
            randomSnowboard = true;
            id = GameDataManager.getVali(G_DataType.selectWeapon);
            if (id != 0)
            {
                if (DataItemCenter.GetItemCount(id) <= 0)
                {
                    if (init(3, id)) return;
                }
            }
        }
        if (showPanel == 3) randomWeapon = true;
        // Reached only when no later item was shown, so hiding now leads to the game start in
        // HideTweenEnd.
        isClickBuy = true;
        HideTween();
    }

    public void OnClickBuy()
    {
        int price = 0;

        Debug.LogError("GetToBuyView  + " + m_indexID);

        int level;
        // The category comes from the item's tag. The price uses the item's current level, not
        // level 1 as in init.
        if (DataItemCenter.CheckItemTag(m_indexID, "avatar"))
        {
            level = DataItemCenter.GetItemLevel(m_indexID);
            DataRoleLevelVO l = UpgradeView.GetRoleLevel(m_indexID, level);
            price = l.price;
        }
        else if (DataItemCenter.CheckItemTag(m_indexID, "snowboard"))
        {
            level = DataItemCenter.GetItemLevel(m_indexID);
            DataSnowboardLevelVO l = UpgradeView.GetSnowLevel(m_indexID, level);
            price = l.price;
        }
        else
        {
            level = DataItemCenter.GetItemLevel(m_indexID);
            DataWeaponLevelVO l = UpgradeView.GetWeaponLevel(m_indexID, level);
            price = l.price;
        }
        SDKBuy.instance.ItemBuy(m_indexID, 1, price, OnBuy,PayPos.GET_TO_BUY);
    }

    /// <summary>
    /// On failure nothing changes and the popup stays open. On success the item is marked owned. It
    /// then checks the max-level role, the selected snowboard and the selected weapon in that
    /// order, skipping declined categories, and shows the first one still unowned.
    /// </summary>
    private void OnBuy(bool isSueccess)
    {
        if (isSueccess)
        {
            DataItemCenter.SetItemCount(m_indexID, 1);

            int role = GameDataManager.getVali(G_DataType.RoleMaxLevelID);
            int snow = GameDataManager.getVali(G_DataType.selectSnowboard);
            int weapon = GameDataManager.getVali(G_DataType.selectWeapon);
            if (DataItemCenter.GetItemCount(role)==0 && !randomRole)
            {
                SelectView.EquipChooseItemWhichChooseById(2, snow);
                if (init(1, role)) return;
            }
            if (DataItemCenter.GetItemCount(snow)==0&& !randomSnowboard)
            {
                SelectView.EquipChooseItemWhichChooseById(1,role);
                if (init(2, snow)) return;
            }
            if (weapon != 0 && DataItemCenter.GetItemCount(weapon)==0&& !randomWeapon)
            {
                SelectView.EquipChooseItemWhichChooseById(3, weapon);
                if (init(3, weapon)) return;
            }


            isClickBuy = true;
            SelectView.instance.preInd = -1;
            HideTween();
        }
    }

    /// <summary>
    /// The label uses the first positive price in the order coin, diamond, fragment, money. If all
    /// are zero, the label keeps its previous text.
    /// </summary>
    private void CheckPayType(int _priceId)
    {
        PayConfigItem _item = PayConfigManager.getPayConfig(_priceId);
        if (_item.priceInCoin > 0)
        {
			UILocalData.SetButtonAdvanceTxt (buyAdLable, _item.priceInCoin, "购买需要{0}金币", true);
        }
        else if (_item.priceInDiamond > 0)
        {
			UILocalData.SetButtonAdvanceTxt (buyAdLable, _item.priceInDiamond, "购买需要{0}钻石",true);
        }
		else if (_item.priceInFragment > 0)
        {
			UILocalData.SetButtonAdvanceTxt (buyAdLable, _item.priceInMoney,"购买需要{0}钻石",true);
        }
		
        else if (_item.priceInMoney > 0f)
        {
            UILocalData.SetButtonAdvanceTxt (buyAdLable, _item.priceInMoney, "购买需要{0}元", true);
        }
    }
}
