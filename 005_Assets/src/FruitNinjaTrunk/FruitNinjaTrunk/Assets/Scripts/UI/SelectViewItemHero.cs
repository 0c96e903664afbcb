/*
 * Drives one character entry in the selection list, following the same pattern as the snowboard
 * entry but using role records and role level data. initItem stores the record, sets the portrait
 * and level frames, and builds the buy or upgrade button. Selecting the entry refreshes
 * SelectView's green button and shared fragment display and clears the entry's tip, tracked in
 * curSelectViewIndex[0]. OnClickBuy starts a purchase for a character that is not owned, with the
 * result returned through boardBuy, or opens UpgradeView with panel 1 for an owned character.
 */
using System.Collections.Generic;
using PaySDKAPI;
using UnityEngine;

/// <summary>
/// 说明 ：角色购买界面 
/// </summary>

public class SelectViewItemHero : MonoBehaviour
{
    public UISprite m_paySpecies;
    public UISprite m_heroSpecies;
    /// <summary>
    /// Role record set by initItem; every other member reads it, so initItem must run first.
    /// </summary>
    private DataRoleVO m_data;

    public List<UISprite> m_heroBackground;

    public List<UISprite> m_skillList;

    public UISprite m_heroName;
    public GameObject m_chooseSprite;

    public UISprite m_buyAndUpgrade;
    public List<UISprite> m_background;
    public UISprite m_quality;

    public UINum m_pirce;
    public GameObject m_payKind;
    public GameObject redPoint;
    public UILabel fragmentLable;
    public GameObject fragmentObj;

    //判断order是否相同
    public bool isOrder(int o)
    {
        return m_data.order == o;
    }

    public int getID()
    {
        return m_data.id;
    }

    //初始化item
    public void initItem(DataRoleVO data)
    {
        m_data = data;
        // The portrait suffix is the id minus 100, so id 103 gives "sj-tou-xiang-3".
        m_heroSpecies.spriteName = "sj-tou-xiang-" + (m_data.id - 100);
        foreach (var background in m_heroBackground)
        {
            background.spriteName = "sj-tou-xiang-kuang-" + DataItemCenter.GetItemLevel(m_data.id);
        }
        sync_button();
    }

    /// <summary>
    /// Builds the button from ownership and level, using the same rules as the snowboard entry.
    /// </summary>
    private void sync_button()
    {
        int level = DataItemCenter.GetItemLevel(m_data.id);
        int itemCount = DataItemCenter.GetItemCount(m_data.id);
        // The level row is looked up before the level-5 check. It is row 1 for a character that is
        // not owned, otherwise the next level capped at 5, so a level-5 character reads row 5.
        DataRoleLevelVO vo = GetEquipLevel((itemCount == 0 ? 1: Mathf.Min(5,level + 1)));

        if (level == 5)
        {
            m_buyAndUpgrade.spriteName = "levelMaxWord";
            m_payKind.SetActive(false);
            m_pirce.gameObject.SetActive(false);
            m_buyAndUpgrade.transform.localPosition = new Vector3(0,15,0);
            m_buyAndUpgrade.MakePixelPerfect();
        }
        else
        {
            // The pay config is read from the chosen row's price. A price is shown only for a
            // character that is not owned and whose priceInMoney is 0.
            PayConfigItem payInfo = PayConfigManager.getPayConfig(vo.price);
            
            if (itemCount == 0)
            {
                if (payInfo.priceInMoney == 0)
                {
                    UpgradeView.sync_showInfo(payInfo, m_paySpecies, m_pirce, null, null);
                    
                    m_buyAndUpgrade.transform.localPosition = new Vector3(0,0,0);
                    m_paySpecies.gameObject.SetActive(true);
                    m_pirce.gameObject.SetActive(true);
                }
                else
                {
                    m_buyAndUpgrade.transform.localPosition = new Vector3(0,15,0);
                    m_paySpecies.gameObject.SetActive(false);
                    m_pirce.gameObject.SetActive(false);
                }
            }
            else
            {
                m_paySpecies.gameObject.SetActive(false);
                m_pirce.gameObject.SetActive(false);
                m_buyAndUpgrade.transform.localPosition = new Vector3(0,15,0);
            }

            // "upgrade_word" appears when the character is owned and "goumai" when it is not.
            // MakePixelPerfect then resizes the sprite to fit the new word.
            m_buyAndUpgrade.spriteName = itemCount > 0 ? "upgrade_word" : "goumai";

            m_buyAndUpgrade.MakePixelPerfect();
        }
    }

    public DataRoleLevelVO GetEquipLevel(int level)
    {
        // Levels 1–5 select a levelNId. Any other level keeps 0, which is then passed to
        // DataCenter.GetDataRoleLevel.
        int levelID = 0;
        switch (level)
        {
            case 1:
                levelID = m_data.level1Id;
                break;
            case 2:
                levelID = m_data.level2Id;
                break;
            case 3:
                levelID = m_data.level3Id;
                break;
            case 4:
                levelID = m_data.level4Id;
                break;
            case 5:
                levelID = m_data.level5Id;
                break;
        }
        return DataCenter.GetDataRoleLevel(levelID);
    }
    /// <summary>
    /// Hides both indicators before one of them is shown.
    /// </summary>
    private void SetCurTips()
    {
        if (redPoint.activeSelf)
        {
            redPoint.SetActive(false);
        }

        if (fragmentObj.activeSelf)
        {
            fragmentObj.SetActive(false);
        }
    }

    public void OpenTip()
    {
        SetCurTips();
        ShowRedPoint(true);
    }
    public void CloseTip()
    {
        ShowRedPoint(false);
    }
    private void ShowRedPoint(bool _isActive)
    {
        redPoint.SetActive(_isActive);
    }
    public void OpenFragment()
    {
        SetCurTips();
        // Adds up the new-fragment counts for all fragment ids. A total of 0 or less clears them;
        // a positive total appears on the badge.
        int haveActiveFragment = 0;
        int _ID = 0;
        for (int i = 0; i < m_data.GetFragments().Length; i++)
        {
            _ID = m_data.GetFragments()[i];
            haveActiveFragment += UILocalData.GetNewFragment(_ID);
        }
        if (haveActiveFragment <= 0)
        {
            for (int i = 0; i < m_data.GetFragments().Length; i++)
            {
                _ID = m_data.GetFragments()[i];
                UILocalData.ClearFragment(_ID);
            }
        }
        else
        {
            fragmentLable.text = haveActiveFragment + "";
            ShowFragment(true);
        }
    }

    public void CloseFragment()
    {
        // Returns early while the badge is hidden; otherwise it clears the counts and hides the
        // badge.
        if (!fragmentObj.activeSelf)
        {
            return;
        }
        for (int i = 0; i < m_data.GetFragments().Length; i++)
        {
            int _ID = m_data.GetFragments()[i];
            UILocalData.ClearFragment(_ID);
        }
        ShowFragment(false);
    }
    private void ShowFragment(bool _isActive)
    {
        fragmentObj.SetActive(_isActive);
    }

	public void ChooseItem(bool bl)
	{
		if (bl)
		{
			int level = DataItemCenter.GetItemLevel(m_data.id);
			int itemCount = DataItemCenter.GetItemCount(m_data.id);
			DataRoleLevelVO vo = GetEquipLevel((itemCount == 0 ? 1: Mathf.Min(5,level + 1)));
			SelectView.instance.GreenButtonDataRefresh(level, PayConfigManager.getPayConfig(vo.price),DataItemCenter.GetItemCount(m_data.id));
			// This entry's pending tip is tracked in slot 0 of curSelectViewIndex. It is reset to
			// -1 once the entry is viewed.
			if (m_data.id == UILocalData.curSelectViewIndex[0])
			{
				CloseTip();
				UILocalData.curSelectViewIndex[0] = -1;
			}
			CloseFragment ();

			ShowFragmentCount ();
		}
	}
    //点击右上角的装备物品
    public void OnClickChoose()
    {
        // Unlike the board entry, this runs even when the character is already chosen.
        SelectView.EquipChooseItem(m_data.id, false);

        SelectView.instance.ShowInMiddle(DataCenter.GetDataRole(SelectView.instance.GetCurId(SelectView.instance.panelIndex)).order);
        SelectView.instance.CheckOneKeyBuy(false);
        if (m_data.id == UILocalData.curSelectViewIndex[0])
        {
            CloseTip();
            UILocalData.curSelectViewIndex[0] = -1;
        }
		CloseFragment ();

		ShowFragmentCount ();
    }

	//显示碎片的数量
	private void ShowFragmentCount() {
		// The first fragment id of the role record decides the shared display. Id 1099 hides it;
		// otherwise it shows the item sprite and "×count".
		int id = DataCenter.GetDataRole (m_data.id).GetFragments () [0];
		if (id == 1099) {
			SelectView.instance.fragmentSprite.gameObject.SetActive (false);
			SelectView.instance.fragmentLable.gameObject.SetActive (false);
		} else {
			SelectView.instance.fragmentSprite.spriteName = DataItemCenter.GetItem (id).spriteName;
			SelectView.instance.fragmentLable.text = string.Concat ("×", DataItemCenter.GetItemCount (id));

			SelectView.instance.fragmentSprite.gameObject.SetActive (true);
			SelectView.instance.fragmentLable.gameObject.SetActive (true);
		}
	}

    /// <summary>
    /// Purchase callback. On success the owned count becomes 1 and the character is equipped.
    /// </summary>
    public void boardBuy(bool isSucceed)
    {
        if(isSucceed)
        {
            DataItemCenter.SetItemCount (m_data.id, 1);
            SelectView.EquipChooseItem(m_data.id, false);
        }
    }

    //点击购买或者养成图标
    public void OnClickBuy()
    {
        // The level feeds UpgradeView.GetRoleLevel, which gives the purchase price.
        int level = DataItemCenter.GetItemLevel(m_data.id);

        int itemCount = DataItemCenter.GetItemCount(m_data.id);
        if (itemCount == 0)
        {
            
            SelectView.EquipChooseItem(m_data.id, false);
            DataRoleLevelVO roleLeveVO = UpgradeView.GetRoleLevel(m_data.id,level);
            SDKBuy.instance.ItemBuy(m_data.id,1,roleLeveVO.price,boardBuy,PayPos.SELECT);
        }
        else
        {
            // For an owned character, UpgradeView opens and the menu closes before the entry is
            // chosen and the button refreshed. initPanel is called last with panel 1.
            UIManager.OpenView("UpgradeView", "SelectView");
            SelectView.instance.CloseMenu();
            OnClickChoose();
            sync_button();
            UpgradeView.instance.initPanel(1, m_data.id);
        }
    }
}
