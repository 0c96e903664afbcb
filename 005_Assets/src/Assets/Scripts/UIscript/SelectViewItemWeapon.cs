/*
 * One weapon entry in the selection list. initItem stores the weapon data, sets the icon and the
 * frame by item level, and sync_button sets the action label and the price display. ChooseItem,
 * when true, sends this weapon's next-level price to SelectView's green button, shows the
 * evolution effect when it applies, and updates the tip and fragment badges. The red-point tip and
 * the fragment badge are both hidden by SetCurTips before either one is opened. New-fragment
 * counts come from UILocalData and are cleared once seen.
 */
using System.Collections.Generic;
using UnityEngine;
public class SelectViewItemWeapon : MonoBehaviour
{

	public UISprite m_heroSpecies;
    public UISprite m_paySpecies;
	DataWeaponVO m_data;
	public List<UISprite> m_heroBackground;
	public List<UISprite> m_skillList;
	public UISprite m_heroName;
	public GameObject m_chooseSprite;
	public UISprite m_buyAndUpgrade;
	public List<UISprite> m_background;
	public UISprite m_quality;
	public UINum m_pirce;
    public GameObject m_payKind;
    public GameObject greenEvoParticle;

	public GameObject redPoint;
	public UILabel fragmentLable;
	public GameObject fragmentObj;

	void SetSkill(string i)
	{
		switch (i) {
		case "0":
			m_skillList [0].gameObject.SetActive (false);
			m_skillList [2].gameObject.SetActive (false);
			m_skillList [1].spriteName = "wuteji";
			break;
		case "1":
			m_skillList [0].spriteName = "shijian";
			m_skillList [1].spriteName = "game1_0004_-----7";
			break;
		case "2":
			m_skillList [0].spriteName = "jingsu";
			m_skillList [1].spriteName = "game1_0007_-----2";
			break;
		case "3":
			m_skillList [0].spriteName = "nengliang";
			m_skillList [1].spriteName = "game1_0004_-----7";
			break;
		case "4":
			m_skillList [0].spriteName = "shouji";
			m_skillList [1].spriteName = "game1_0006_-----9";
			break;
		}
	}

    int GetData1()
    {
        return 1;
    }

	public bool isOrder(int o)
	{
		return m_data.order == o;
	}
	public int getID()
	{
		return m_data.id;
	}
	public void initItem(DataWeaponVO data)
	{
		m_data = data;

        m_heroSpecies.spriteName = "sj-weapon-" + m_data.id;
		foreach(var v in m_heroBackground)
		{
			v.spriteName = "sj-tou-xiang-kuang-" + DataItemCenter.GetItemLevel (m_data.id);
		}
        sync_button();
	}

	void sync_button(){
		int curLevel = DataItemCenter.GetItemLevel (m_data.id);
		int itemCount = DataItemCenter.GetItemCount( m_data.id );

        // A weapon at level 5 with classLevel 2 is fully maxed: the max label is shown, the price
        // is hidden, and the method returns early.
        if (curLevel == 5 && m_data.classLevel == 2)
        {
            m_buyAndUpgrade.spriteName = "levelMaxWord";
            m_payKind.SetActive(false);
            m_pirce.gameObject.SetActive(false);
            m_buyAndUpgrade.transform.localPosition = new Vector3(0, 15, 0);
            m_buyAndUpgrade.MakePixelPerfect();
            return;
        }

        // This holds for level 5, and also for level 0.
        if (curLevel % 5 == 0)
        {
            m_buyAndUpgrade.spriteName = "EvolutionGreen";
            m_buyAndUpgrade.MakePixelPerfect();
        }
        else
        {
            m_buyAndUpgrade.spriteName = (itemCount > 0) ? "upgrade_word" : "goumai";
            m_buyAndUpgrade.MakePixelPerfect();
        }


        DataEquipLevelVO dataEquipLevel;
		// An unowned weapon is priced at the level 1 entry. An owned one is priced at the next
		// level, capped at 5: curLevel 3 gives 4, and curLevel 5 stays at 5.
		dataEquipLevel = GetEquipLevel (itemCount == 0 ? 1 : Mathf.Min (5, 1 + curLevel));
		PayConfigItem mPayItem = PayConfigManager.getPayConfig (dataEquipLevel.price);
		if (itemCount == 0)
		{

			// A pay item with a money price of 0 shows its in-game cost through
			// UpgradeView.sync_showInfo, with the label at y 0. Otherwise the price is hidden and
			// the label is raised to y 15.
			if (mPayItem.priceInMoney == 0) {
				UpgradeView.sync_showInfo (mPayItem, m_paySpecies, m_pirce);
                m_buyAndUpgrade.transform.localPosition = new Vector3(0, 0, 0);
                m_paySpecies.gameObject.SetActive(true);
                m_pirce.gameObject.SetActive(true);
			}
			else {
                m_buyAndUpgrade.transform.localPosition = new Vector3(0, 15, 0);
                m_paySpecies.gameObject.SetActive(false);
                m_pirce.gameObject.SetActive(false);
			}
		}
			
		else
			
		{
            // Owned weapons never show a price on the list entry.
            m_paySpecies.gameObject.SetActive(false);
            m_pirce.gameObject.SetActive(false);
            m_buyAndUpgrade.transform.localPosition = new Vector3(0, 15, 0);
		}
	}

	public DataWeaponLevelVO GetEquipLevel(int level)
	{
		int equipLevelID = 0;
		// Levels outside 1 to 5 leave the id at 0, and 0 is then passed to GetDataWeaponLevel.
		switch (level)
		{
		case 1:
			equipLevelID = m_data.level1Id;
			break;
		case 2:
			equipLevelID = m_data.level2Id;
			break;
		case 3:
			equipLevelID = m_data.level3Id;
			break;
		case 4:
			equipLevelID = m_data.level4Id;
			break;
		case 5:
			equipLevelID = m_data.level5Id;
			break;
		}
		return DataCenter.GetDataWeaponLevel(equipLevelID);
	}
	void SetCurTips(){
		if (redPoint.activeSelf) {
			redPoint.SetActive(false);
		}
		if (fragmentObj.activeSelf) {
			fragmentObj.SetActive(false);
		}
	}
	 
	public void OpenTip(){
		SetCurTips ();
		ShowRedPoint (true);
	}
	public void CloseTip(){
		ShowRedPoint (false);
	}

	void ShowRedPoint(bool _isActive){
		redPoint.SetActive (_isActive);
	}

	public void OpenFragment(){
		SetCurTips ();
		int fragmentCount =0;
		// New-fragment counts are added up over all of the weapon's fragment ids. When the total
		// is zero, the badge stays hidden and those ids are cleared.
		for(int i =0;i<m_data.GetFragments().Length;i++){
			int fragmentId = m_data.GetFragments() [i];
			fragmentCount+=UILocalData.GetNewFragment (fragmentId);
		}
		if(fragmentCount>0){
			fragmentLable.text = fragmentCount+"";
			ShowFragment (true);
		} else {
			for(int i =0;i<m_data.GetFragments().Length;i++){
				int fragmentId = m_data.GetFragments() [i];
				UILocalData.ClearFragment(fragmentId);
			}
		}
	}
	public void CloseFragment(){
		// Fragment ids are only cleared if the badge was visible, so closing an item with no badge
		// leaves the stored counts as they are.
		if (!fragmentObj.activeSelf) {
			return;
		}
		for(int i =0;i<m_data.GetFragments().Length;i++){
			int fragmentId = m_data.GetFragments() [i];
			UILocalData.ClearFragment(fragmentId);
		}
		ShowFragment (false);
	}
	void ShowFragment(bool _isActive){
		fragmentObj.SetActive (_isActive);
	}

    /// <summary>
    /// 选择显示
    /// </summary>
	public void ChooseItem(bool bl)
	{
        // False does nothing, so the ChooseItem(int) overload only updates the entry whose id
        // matches.
        if (bl)
        {
            int curLevel = DataItemCenter.GetItemLevel(m_data.id);
            int itemCount = DataItemCenter.GetItemCount(m_data.id);
            DataEquipLevelVO dataEquipLevel;
            dataEquipLevel = GetEquipLevel(itemCount == 0 ? 1 : Mathf.Min(5, curLevel + 1));
            SelectView.instance.GreenButtonDataRefresh(curLevel, PayConfigManager.getPayConfig(dataEquipLevel.price), DataItemCenter.GetItemCount(m_data.id));
            greenEvoParticle.SetActive(false);
            // Level 5 with classLevel below 2 means evolution is available, so the effect is shown
            // and SelectView's buy button switches to the evolve sprite.
            if (curLevel == 5 && m_data.classLevel < 2)
            {
                greenEvoParticle.SetActive(true);
                SelectView.instance.m_BuyGrade.spriteName = "EvolutionGreen";
            }
            // curSelectViewIndex[2] holds the weapon id with a pending tip. It is reset to -1 once
            // that weapon has been viewed.
            if (m_data.id == UILocalData.curSelectViewIndex[2])
            {
                CloseTip();
                UILocalData.curSelectViewIndex[2] = -1;
            }
            CloseFragment();
            ShowFragmentCount();
        }
	}
	public void ChooseItem(int id)
	{
		bool bl = id == m_data.id;
		ChooseItem (bl);
	}
	public void OnClickChoose()
	{
		SelectView.EquipChooseItem (m_data.id, false);
		SelectView.instance.ShowInMiddle (DataCenter.GetDataWeapon(SelectView.instance.GetCurId(SelectView.instance.panelIndex)).order);
		SelectView.instance.CheckOneKeyBuy (false);
		if (m_data.id == UILocalData.curSelectViewIndex [2]) {
			CloseTip ();
			UILocalData.curSelectViewIndex [2] = -1;
		}
		CloseFragment ();
		ShowFragmentCount ();
	}

	void ShowFragmentCount(){
		// Only the first fragment id is checked. The id 1099 hides the fragment sprite and count
		// on SelectView.
		int fragmentId = DataCenter.GetDataWeapon (m_data.id).GetFragments() [0];
		if(fragmentId == 1099){
			SelectView.instance.fragmentSprite.gameObject.SetActive (false);
			SelectView.instance.fragmentLable.gameObject.SetActive (false);
		} else {
			SelectView.instance.fragmentSprite.spriteName = DataItemCenter.GetItem(fragmentId).spriteName;
			SelectView.instance.fragmentLable.text ="×"+ DataItemCenter.GetItemCount(fragmentId);
			SelectView.instance.fragmentSprite.gameObject.SetActive (true);
			SelectView.instance.fragmentLable.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// A successful purchase sets the weapon's count to 1 and equips it through SelectView.
	/// </summary>
	public void boardBuy(bool isSucceed)
	{
		if (isSucceed)
		{
			DataItemCenter.SetItemCount(m_data.id, 1);
			SelectView.EquipChooseItem(m_data.id, true);
		}
	}
}
