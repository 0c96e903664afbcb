/*
 * Shows one equipment entry: its icon, its next-level upgrade cost, its frames and its buy or
 * upgrade button. The button state comes from PlayerPrefs, while the green-button word and skill
 * icons depend on SelectView's active panel and the equipment id. InitItem stores the record and
 * calls CheckButton. ChooseInList and ChooseOutList switch the background and corner mark for the
 * selected state.
 */
using UnityEngine;
using PaySDKAPI;
public class SelectViewItem : MonoBehaviour
{
    /// <summary>
    /// Record stored by InitItem and read by GetEquipLevel and CheckButton.
    /// </summary>
    DataEquipVO equipVO;
    public UISprite nameLab;//名字
    public GameObject buyButton;//购买按钮
    public GameObject upgradeButton;//升级按钮
    public UISprite iconSprite;//头像
    public UISprite chooseIcon;//选中小角标
    public UINum money; //建造或者升级价钱
    public UISprite paySprite; //选择升级，显示，金币或者钻石
    public UISprite[] headKuang;//头像框
    public UISprite initLevelSprite; //显示蓝色的初始等级
    public GameObject allButton;
    public UISprite[] backGround;//背景框
    /// <summary>
    /// Default cap of 5.
    /// </summary>
    public int maxLevel = 5; //最大等级
    public GameObject m_board;
    public System.Collections.Generic.List<UISprite> m_skillList;
    public UISprite maxLevelLable;
    public GameObject yellowEvoParticle;
    public GameObject greenEvoParticle;

    //初始化装备
    public void InitItem(DataEquipVO equipVOVal)
    {
        equipVO = equipVOVal;
        // The pay icon is always reset to sprite "15" on init.
        paySprite.spriteName = "15";

        print("equipVO.id " + equipVO.id);
        int itemLevel = DataItemCenter.GetItemLevel(equipVO.id);
        // The money label shows the price of the level after the current one; at level 2, for
        // example, it reads the level-3 row.
        DataEquipLevelVO nextLevelEquipVO = GetEquipLevel(itemLevel + 1);

        //显示下一等级的升级花费
        money.SetValue(nextLevelEquipVO.price);

        // CheckButton, which runs next, sets these frames again with level + 1, so the frames end
        // with that suffix.
        for (int i = 0; i < headKuang.Length; i++)
        {
            headKuang[i].spriteName = "sj-tou-xiang-kuang-" + itemLevel;
        }
        CheckButton(itemLevel, "MyRole", equipVO.order, equipVOVal);
        //根据order显示对应的头像
        string spriteName = "sj-tou-xiang-" + equipVO.order;
        iconSprite.spriteName = spriteName;
    }

    //根据level和下标获得装备对应的信息
    public DataEquipLevelVO GetEquipLevel(int level)
    {
        int levelID = 0;
        switch (level)
        {
            case 1:
                levelID = equipVO.level1Id;
                break;
            case 2:
                levelID = equipVO.level2Id;
                break;
            case 3:
                levelID = equipVO.level3Id;
                break;
            case 4:
                levelID = equipVO.level4Id;
                break;
            case 5:
                levelID = equipVO.level5Id;
                break;
        }
        return DataCenter.GetDataRoleLevel(levelID);
    }

    //刷新购买和升级按钮、绿色按钮文字、头像框和技能图标
    public void CheckButton(int level, string _sIndex, int ind, DataEquipVO _equipVOVal)
    {
        //通过PlayerPrefs判断是否已购买
        if (PlayerPrefs.GetInt(_sIndex + ind, 0) == 1)
        {
            // Purchase state is stored in PlayerPrefs under _sIndex followed by ind. For example,
            // "MyRole" and order 3 give the key "MyRole3". A stored 1 shows the upgrade button;
            // any other value, or a missing key (which defaults to 0), shows the buy button.
            upgradeButton.SetActive(true);
            buyButton.SetActive(false);
        }
        else
        {
            buyButton.SetActive(true);
            upgradeButton.SetActive(false);
        }

        // Panels 1 and 2 use the non-weapon word. Panel 3 casts the record to a weapon. Any other
        // panel leaves the word unchanged.
        switch (SelectView.instance.panelIndex)
        {
            case 1://角色
            case 2://滑板
                NotWeapon_GreenButtonWordShow(level);
                break;
            case 3://武器
                Weapon_GreenButtonWordShow(level, _equipVOVal);
                break;
        }


        for (int i = 0; i < headKuang.Length; i++)
        {
            headKuang[i].spriteName = "sj-tou-xiang-kuang-" + (level + 1);
        }

        // Ids 100–104 set the skill icons. Id 100 shows only slot 0, the others show all three
        // slots, and any other id leaves the slots as they were.
        switch (equipVO.id)
        {
            case 100:
                m_skillList[0].gameObject.SetActive(true);
                m_skillList[1].gameObject.SetActive(false);
                m_skillList[2].gameObject.SetActive(false);

                m_skillList[0].spriteName = "wuteji";
                break;
            case 101:
                m_skillList[0].gameObject.SetActive(true);
                m_skillList[1].gameObject.SetActive(true);
                m_skillList[2].gameObject.SetActive(true);

                m_skillList[0].spriteName = "game1_0002_-----5";
                m_skillList[1].spriteName = "shijian";
                m_skillList[2].spriteName = "game1_0005_-----8";
                break;
            case 102:
                m_skillList[0].gameObject.SetActive(true);
                m_skillList[1].gameObject.SetActive(true);
                m_skillList[2].gameObject.SetActive(true);

                m_skillList[0].spriteName = "game1_0002_-----5";
                m_skillList[1].spriteName = "jingsu";
                m_skillList[2].spriteName = "game1_0007_-----2";
                break;
            case 103:
                m_skillList[0].gameObject.SetActive(true);
                m_skillList[1].gameObject.SetActive(true);
                m_skillList[2].gameObject.SetActive(true);
                m_skillList[0].spriteName = "game1_0002_-----5";
                m_skillList[1].spriteName = "nengliang";
                m_skillList[2].spriteName = "game1_0004_-----7";
                break;
            case 104:
                m_skillList[0].gameObject.SetActive(true);
                m_skillList[1].gameObject.SetActive(true);
                m_skillList[2].gameObject.SetActive(true);

                m_skillList[0].spriteName = "game1_0002_-----5";
                m_skillList[1].spriteName = "shouji";
                m_skillList[2].spriteName = "game1_0006_-----9";
                break;
        }
    }

    //角色、滑板的升级界面展示
    void NotWeapon_GreenButtonWordShow(int level)
    {
        // Level 4 or higher shows the max-level word; lower levels show the upgrade word.
        if (level >= 4)
        {
            maxLevelLable.spriteName = "levelMaxWord";
            maxLevelLable.MakePixelPerfect();
        }
        else
        {
            maxLevelLable.spriteName = "upgrade_word";
            maxLevelLable.MakePixelPerfect();
        }
    }

    //武器升级界面的绿色按钮物品展示
    //参数：_equipVOVal是武器的数据，level是武器的等级
    void Weapon_GreenButtonWordShow(int level, DataEquipVO _equipVOVal)
    {
        // A direct cast throws InvalidCastException if the record is not a DataWeaponVO.
        DataWeaponVO weaponVO = (DataWeaponVO)_equipVOVal;

        // Every fifth level is an evolution point, and classLevel 2 at such a point is the
        // maximum. Level 10 with classLevel 1 shows EvolutionGreen, while level 7 shows the
        // upgrade word. Level 0 also matches level % 5 == 0.
        if (level % 5 == 0 && weaponVO.classLevel == 2)
        {
            maxLevelLable.spriteName = "levelMaxWord";
            maxLevelLable.MakePixelPerfect();
        }
        else if (level % 5 == 0)
        {
            greenEvoParticle.SetActive(false);
            maxLevelLable.spriteName = "EvolutionGreen";
            maxLevelLable.MakePixelPerfect();
        }
        else
        {
            maxLevelLable.spriteName = "upgrade_word";
            greenEvoParticle.SetActive(true);
            maxLevelLable.MakePixelPerfect();
        }
    }

    //升级
    public void Grade()
    {
    }

    //选中该物品
    public void ChooseInList()
    {
        // The selected background uses the names "11_new1", "11_new2" and so on, by index.
        for (int i = 0; i < backGround.Length; i++)
        {
            backGround[i].spriteName = "11_new" + (i + 1);
        }
        chooseIcon.gameObject.SetActive(true);
    }

    //取消选中该物品
    public void ChooseOutList()
    {
        // The unselected background uses "11_1", "11_2" and so on, and the corner mark is hidden.
        for (int i = 0; i < backGround.Length; i++)
        {
            backGround[i].spriteName = "11_" + (i + 1);
        }
        chooseIcon.gameObject.SetActive(false);
    }
}
