/*
 * Drives one snowboard entry in the selection list: it stores a snowboard record, shows its icon,
 * frame, buy or upgrade button and price, and toggles a red-point tip or a new-fragment badge on
 * the entry. initItem must be called first, because every other member reads the stored record.
 * Ownership and level come from DataItemCenter, and prices come from PayConfigManager. Selecting
 * the entry (ChooseItem, OnClickChoose) refreshes the shared SelectView green button and fragment
 * display and clears this entry's tip and badge. OnClickBuy either starts an SDK purchase, whose
 * result returns through boardBuy, or opens UpgradeView for an owned board.
 */
using System.Collections.Generic;
using PaySDKAPI;
using UnityEngine;

/// <summary>
/// Select view item board.
/// </summary>

public class SelectViewItemBoard : MonoBehaviour
{
    public UISprite m_paySpecies;
    public UISprite m_heroSpecies;
    /// <summary>
    /// Snowboard record set by initItem; it is null until then.
    /// </summary>
    private DataSnowboardVO m_data;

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

    /// <summary>
    /// Picks skill icon sprites by a string code from "0" to "4". Code "0" hides slots 0 and 2 and
    /// changes only slot 1, while the other codes set slots 0 and 1 without changing their
    /// visibility. Any other code changes nothing.
    /// </summary>
    private void SetSkill(string i)
    {   
        switch (i) {
        case "0":
            m_skillList[0].gameObject.SetActive(false);
            m_skillList[2].gameObject.SetActive(false);
            m_skillList[1].spriteName = "wuteji";
            break;
        case "1":
            m_skillList[0].spriteName = "shijian";
            m_skillList[1].spriteName = "game1_0004_-----7";
            break;
        case "2":
            m_skillList[0].spriteName = "jingsu";
            m_skillList[1].spriteName = "game1_0007_-----2";
            break;
        case "3":
            m_skillList[0].spriteName = "nengliang";
            m_skillList[1].spriteName = "game1_0004_-----7";
            break;
        case "4":
            m_skillList[0].spriteName = "shouji";
            m_skillList[1].spriteName = "game1_0006_-----9";
            break;
        }
    }


    private int GetData1()
    {
        return 1;
    }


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
    public void initItem(DataSnowboardVO data)
    {
        m_data = data;
        // The icon suffix is the id minus 960, so id 963 gives "sj-huaban-xiang-3".
        m_heroSpecies.spriteName = "sj-huaban-xiang-" + (m_data.id - 960);
        foreach (var background in m_heroBackground)
        {
            // Every frame sprite gets the current item level as its suffix, so the frame follows
            // the board's level.
            background.spriteName = "sj-tou-xiang-kuang-" + DataItemCenter.GetItemLevel(m_data.id);
        }
     
        sync_button();
    }
    
    /// <summary>
    /// Rebuilds the buy/upgrade button from current ownership and level. It is rerun after clicks
    /// so the button matches the latest state.
    /// </summary>
    private void sync_button()
    {
        int level = DataItemCenter.GetItemLevel(m_data.id);
        // Level 5 is the cap. The max-level word replaces the button text, and the price display
        // is hidden.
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
            int itemCount = DataItemCenter.GetItemCount(m_data.id);
            
            // A board that is not owned is priced at its level-1 row; an owned board uses the next
            // level, capped at 5. For example, owned level 2 reads row 3, and owned level 4 reads
            // row 5.
            DataSnowboardLevelVO vo = GetEquipLevel((itemCount == 0 ? 1: Mathf.Min(5,level + 1)));
            PayConfigItem payInfo = PayConfigManager.getPayConfig(vo.price);

            if (itemCount == 0)
            {
                // A price is shown only for a board that is not owned and whose pay config has
                // priceInMoney 0. In that case the button sits at y 0; otherwise the price is
                // hidden and the button is raised to y 15.
                if (payInfo.priceInMoney == 0)
                {
                    UpgradeView.sync_showInfo(payInfo, m_paySpecies, m_pirce,null,null);
                    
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

            // MakePixelPerfect resizes the sprite to its native size, which is needed because the
            // two words can differ in size.
            m_buyAndUpgrade.spriteName = itemCount > 0 ? "upgrade_word" : "goumai";
            m_buyAndUpgrade.MakePixelPerfect();
        }
    }

    //根据level和下标获得装备对应的信息
    public DataSnowboardLevelVO GetEquipLevel(int level)
    {
        // Maps levels 1–5 to the matching levelNId on the record. Any other level leaves levelID
        // at 0 and passes 0 to DataCenter.GetDataSnowboardLevel.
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
        return DataCenter.GetDataSnowboardLevel(levelID);
    }
    /// <summary>
    /// Hides both the red point and the fragment badge, so OpenTip and OpenFragment show only one
    /// indicator at a time.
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
        // Sums the new-fragment counts of every fragment id on the record. For example, counts 2
        // and 0 show "2" on the badge.
        int haveActiveFragment = 0;
        int _ID = 0;
        for (int i = 0; i < m_data.GetFragments().Length; i++)
        {
            _ID = m_data.GetFragments()[i];
            haveActiveFragment += UILocalData.GetNewFragment(_ID);
        }
        // With no new fragments, the stored counts are cleared and the badge stays hidden by
        // SetCurTips.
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
        // Counts are cleared only while the badge is visible, so calling this on a hidden badge
        // has no effect.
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

    /// <summary>
    /// Only a true argument does anything. It sends the level, the next-level pay config and the
    /// owned count to SelectView's green button. If this id is held in curSelectViewIndex[1], the
    /// tip is closed and the slot is reset to -1.
    /// </summary>
    public void ChooseItem(bool bl)
    {
        if (bl)
        {
            int level = DataItemCenter.GetItemLevel(m_data.id);
            int itemCount = DataItemCenter.GetItemCount(m_data.id);
            DataSnowboardLevelVO vo = GetEquipLevel((itemCount == 0 ? 1: Mathf.Min(5,level + 1)));
            SelectView.instance.GreenButtonDataRefresh(level, PayConfigManager.getPayConfig(vo.price),DataItemCenter.GetItemCount(m_data.id));
            if (m_data.id == UILocalData.curSelectViewIndex[1])
            {
                CloseTip();
                UILocalData.curSelectViewIndex[1] = -1;
            }
			CloseFragment ();

			ShowFragmentCount ();

          
        }
    }

    //点击右上角的装备物品
    public void OnClickChoose()
    {
        // Clicking the board that is already chosen returns early and skips the re-equip and
        // recentring.
        if (m_data.id == SelectView.instance.chooseSnowBoardId)
            return;
        
        SelectView.EquipChooseItem(m_data.id, false);
        SelectView.isChangeClickable = false;
        // Recentres the list on the order of the record for SelectView's current id in the active
        // panel.
        SelectView.instance.ShowInMiddle(DataCenter.GetDataSnowboard(SelectView.instance.GetCurId(SelectView.instance.panelIndex)).order);
        SelectView.instance.CheckOneKeyBuy(false);      
        
        if (m_data.id == UILocalData.curSelectViewIndex[1])
        {
            CloseTip();
            UILocalData.curSelectViewIndex[1] = -1;
        }
		CloseFragment ();

		ShowFragmentCount ();
    }

	//显示碎片的数量
	private void ShowFragmentCount() {
		// Reads the first fragment id of the record fetched again through DataCenter. Id 1099
		// hides SelectView's shared fragment sprite and label; any other id shows that item's
		// sprite and "×" with its owned count.
		int id = DataCenter.GetDataSnowboard (m_data.id).GetFragments () [0];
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
    /// Callback given to SDKBuy.ItemBuy. A successful purchase sets the owned count to 1 and equips
    /// the board, and a failure changes nothing.
    /// </summary>
    public void boardBuy(bool isSucceed)
    {
        if(isSucceed)
        {
            DataItemCenter.SetItemCount (m_data.id, 1);
            SelectView.EquipChooseItem(m_data.id, false);
        }
    }
    /// <summary>
    /// A board that is not owned is equipped and then bought at the price from
    /// UpgradeView.GetSnowLevel for the current level. An owned board is chosen, its button is
    /// refreshed, and UpgradeView opens over SelectView with panel 2 for this id.
    /// </summary>
    public void OnClickBuy()
    {
        int level = DataItemCenter.GetItemLevel(m_data.id);
        
        int itemCount = DataItemCenter.GetItemCount(m_data.id);
        if (itemCount == 0)
        {
            SelectView.EquipChooseItem(m_data.id, false);
            DataSnowboardLevelVO snowLeveVo = UpgradeView.GetSnowLevel(m_data.id, level);
            SDKBuy.instance.ItemBuy(m_data.id,1,snowLeveVo.price,boardBuy,PayPos.SELECT);
        }
        else
        {
            OnClickChoose();
            sync_button();
            UIManager.OpenView("UpgradeView", "SelectView");
            SelectView.instance.CloseMenu();
            UpgradeView.instance.initPanel(2, m_data.id);
        }
    }
}
