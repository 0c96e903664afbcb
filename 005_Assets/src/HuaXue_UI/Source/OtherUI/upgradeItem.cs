/*
 * Fills one upgrade panel for a hero, a snowboard or a weapon: star icons, head frames and icons,
 * names, two attribute bars with numbers, and a skill block. Every init method stores the id and
 * sm flag, lights stars, picks frame sprites, sets icons and names through a sync_*head helper
 * that reads DataCenter, and then writes the current level's attributes. The overloads that take
 * two levels also call sync_tick and fill a next-level preview. When the second level is null,
 * that preview is swapped for the m_toBeContinue object. Bar fills are counts divided by
 * starCount, so every bar shares one scale.
 */
using System.Collections.Generic;
using UnityEngine;
using GameData;
using HuaXue_Data;

public class upgradeItem : MonoBehaviour
{
    /// <summary>
    /// Lets sync_tick spawn tick marks only on the first two-level init of this component; nothing
    /// sets it back to true, so later calls never add more ticks or move them.
    /// </summary>
    bool isNew = true;
    public static upgradeItem instance;
    /// <summary>
    /// Star objects for the current level. Entry i is active when the level's starCount is greater
    /// than i, so a starCount of 3 shows entries 0, 1 and 2 and hides the rest.
    /// </summary>
    public List<GameObject> m_starList;
    public List<GameObject> m_starNextList;
    public List<UILabel> m_nameList;
    public GameObject m_toBeContinue;
    public GameObject m_nextLevel;
    public GameObject m_tick;
    /// <summary>
    /// Icon sprites set by the sync_*head helpers. The weapon evolution path writes entries 0 and 1
    /// separately, so that path needs at least two entries here and in m_nameList.
    /// </summary>
    public List<UISprite> m_headList;

    /// <summary>
    /// Parents for the tick marks from sync_tick; each bar gets its own full set of copies of
    /// m_tick.
    /// </summary>
    public List<GameObject> m_progressBarList;

    /// <summary>
    /// Current-level fill of the first attribute bar: att1Count divided by starCount.
    /// </summary>
    public UISprite m_progress0;
    /// <summary>
    /// In the next-level preview this bar shows the current count, while m_progressNext00 shows the
    /// next level's count.
    /// </summary>
    public UISprite m_progressNext0;
    public UISprite m_progressNext00;
    public UILabel m_firstTile;
    public UILabel m_firstTileNext;
    public UINum m_fistNum;
    public UINum m_fistNumNext;

    /// <summary>
    /// Second attribute bar; m_progressNext1 and m_progressNext11 pair up the same way as the first
    /// bar's preview sprites.
    /// </summary>
    public UISprite m_progress1;
    public UISprite m_progressNext11;
    public UISprite m_progressNext1;
    public UILabel m_secondTitle;
    public UILabel m_secondTitleNext;
    public UINum m_secondNum;
    public UINum m_secondNumNext;

    public UISprite m_skillIcon;
    public UILabel m_skillName;
    public UILabel m_skillCD;

    public UISprite m_skillIconNext;
    public UILabel m_skillNameNext;
    public UILabel m_skillCDNext;
    public GameObject m_skill;
    public GameObject m_skillNext;

    public List<UILabel> m_cdWord;
    public List<UISprite> m_heroBackground;

    public UISprite m_skillNo;
    public UISprite m_skillNoNext;

    /// <summary>
    /// Id of the shown item. It is read back for DataItemCenter.GetItemLevel when choosing frames,
    /// and in the two-level weapon init for DataCenter.GetDataWeapon.
    /// </summary>
    private int m_indexId;
    /// <summary>
    /// Keeps the sm argument as passed in. The two-level weapon init stores it before working out
    /// its own value, so this field never holds the recomputed one.
    /// </summary>
    private bool m_showMax;
    public GameObject weaponLvLablePre;
    public GameObject weaponLvLableNext;
    /// <summary>
    /// Objects that the two-level weapon init hides along with every m_cdWord label.
    /// </summary>
    public GameObject[] cdTimeWord;

    /// <summary>
    /// Adds starCount - 1 evenly spaced ticks to each progress bar, splitting a 190-unit width into
    /// starCount parts. A starCount of 1 or less adds none.
    /// </summary>
    private void sync_tick(int starCount)
    {
        if (isNew)
        {
            foreach (var var in m_progressBarList)
            {
                for (int i = 1; i < starCount; i++)
                {
                    GameObject t = Instantiate(m_tick) as GameObject;
                    t.transform.parent = var.transform;
                    t.transform.localScale = Vector3.one;
                    // The x position is i * 190 / starCount. For starCount 5 the ticks land at 38,
                    // 76, 114 and 152.
                    t.transform.localPosition = new Vector3(i * 190f / starCount, 0);
                }
            }
        }
       
        // Cleared even when no ticks were made, so a first call with a small starCount blocks
        // ticks for good.
        isNew = false;
    }

    /// <summary>
    /// Sets every head sprite to a name built from the id less 100, and every name label to the
    /// role's name. For id 105 the sprite is "sj-tou-xiang-5".
    /// </summary>
    public void sync_herohead(int _id)
    {
        foreach (var val in m_headList)
        {
            val.spriteName = "sj-tou-xiang-" + (_id - 100);
        }
        foreach (var val in m_nameList)
        {
            val.text = DataCenter.GetDataRole(_id).name;
        }
    }
    /// <summary>
    /// Same as sync_herohead but for snowboards: the offset is 960, so id 961 gives
    /// "sj-huaban-xiang-1", and names come from GetDataSnowboard.
    /// </summary>
    public void sync_boardhead(int _id)
    {
        foreach (var val in m_headList)
        {
            val.spriteName = "sj-huaban-xiang-" + (_id - 960);
        }
        foreach (var val in m_nameList)
        {
            val.text = DataCenter.GetDataSnowboard(_id).name;
        }
    }
    /// <summary>
    /// Sets weapon icons and names. With isEvolution, slot 0 shows the weapon and slot 1 shows the
    /// weapon whose id is one higher; otherwise every slot shows the same weapon.
    /// </summary>
    public void sync_weaponhead(bool isEvolution ,int _id)
    {
        // An id of 0 is mapped to 1100 before any lookup, so the icon becomes "sj-weapon-1100" and
        // slot 1 uses 1101.
        int id = _id == 0 ? 1100 : _id;
        if (isEvolution)
        {
            m_headList[0].spriteName = "sj-weapon-" + id;
            m_nameList[0].text = DataCenter.GetDataWeapon(id).name;

            m_headList[1].spriteName = "sj-weapon-" + (id + 1);
            m_nameList[1].text = DataCenter.GetDataWeapon(id + 1).name;

        }
        else
        {
            foreach (var val in m_headList)
            {
                val.spriteName = "sj-weapon-" + id ;
            }
            foreach (var val in m_nameList)
            {
                val.text = DataCenter.GetDataWeapon(id ).name;
            }
        }

       
    }


    /// <summary>
    /// Current level only. It lights stars, picks frames, sets head and name, and then fills both
    /// attribute bars and the skill block from role1. It does not call sync_tick and does not touch
    /// the next-level objects.
    /// </summary>
    public void initRoleItem(DataRoleLevelVO role1, int starCount, int id, bool sm)
    {
        m_indexId = id;
        m_showMax = sm;

        for (int i = 0; i < m_starList.Count; i++)
        {
            // Stars follow role1.starCount, but starCount (the total) divides the bar fills below.
            m_starList[i].SetActive(role1.starCount > i);
        }
        // With sm, the first frame uses the item's level and every other frame uses level 5.
        if (sm)
        {
            for (int i = 0; i < 1; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + DataItemCenter.GetItemLevel(m_indexId);
            }
            for (int i = 1; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + 5;
            }
        }
        else
        {
            for (int i = 0; i < m_heroBackground.Count; i++)
            {
                // Integer division puts frames in pairs. For item level 2 and four frames, the
                // sprites end in 2, 2, 3, 3.
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + (DataItemCenter.GetItemLevel(m_indexId) + i / 2);
            }
        }

        
        sync_herohead(id);


        // Float division, so att1Count 2 with starCount 5 gives 0.4. A starCount of 0 gives
        // infinity or NaN rather than an exception.
        m_progress0.fillAmount = role1.att1Count * 1f / starCount;
        m_firstTile.text = role1.viewAtt1Name;
        // The third argument is "P" when viewAtt1NumReal is true and empty otherwise; the first
        // argument is always empty.
        m_fistNum.SetValue("", role1.viewAtt1Num, role1.viewAtt1NumReal ? "P" : "");

        m_progress1.fillAmount = role1.Att2Count * 1f / starCount;
        m_secondTitle.text = role1.viewAtt2Name;
        m_secondNum.SetValue("", role1.viewAtt2Num, role1.viewAtt1NumReal2 ? "P" : "");

        // The skill branch only writes text and the icon; it does not reactivate m_skill or hide
        // m_skillNo, so state from an earlier call on this object stays as it was.
        if (role1.viewHasSkill)
        {
            m_skillCD.text = role1.viewSkillCD + "";
            m_skillIcon.spriteName = role1.viewSkillIcon;
            m_skillName.text = role1.viewSkillName + 1;
        }
        else
        {
            m_skill.SetActive(false);
            m_skillNo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Like the single-level overload, plus tick marks and a next-level column from role2. Preview
    /// fills use the same starCount as the current bars, so both columns share one scale.
    /// </summary>
    public void initRoleItem(DataRoleLevelVO role1, DataRoleLevelVO role2 , int starCount, int id , bool sm)
    {
        m_indexId = id;
        m_showMax = sm;
        for (int i = 0; i < m_starList.Count; i++)
        {
            m_starList[i].SetActive(role1.starCount > i);
        }
        if (sm)
        {
            for (int i = 0; i < 1; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + DataItemCenter.GetItemLevel(m_indexId);
            }
            for (int i = 1; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + 5;
            }
        }
        else
        {
            for (int i = 0; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + (DataItemCenter.GetItemLevel(m_indexId) + i / 2);
            }
        }


        // Ticks are spawned here only if this is the first two-level init on this component.
        sync_tick(starCount);
        sync_herohead(id);
        m_progress0.fillAmount = role1.att1Count * 1f / starCount;
        m_firstTile.text = role1.viewAtt1Name;
        m_fistNum.SetValue("", role1.viewAtt1Num, role1.viewAtt1NumReal ? "P" : "");

        m_progress1.fillAmount = role1.Att2Count * 1f / starCount;
        m_secondTitle.text = role1.viewAtt2Name;
        m_secondNum.SetValue("", role1.viewAtt2Num, role1.viewAtt1NumReal2 ? "P" : "");

        if (role1.viewHasSkill)
        {
            m_skillCD.text = role1.viewSkillCD + "";
            m_skillIcon.spriteName = role1.viewSkillIcon;
            m_skillName.text = role1.viewSkillName;
        }
        else
        {
            m_skill.SetActive(false);
            m_skillNo.gameObject.SetActive(true);
        }


        // A null role2 means there is no next level to preview: the continuation object is shown
        // and the whole next-level group is hidden.
        if (role2 == null)
        {
            m_toBeContinue.SetActive(true);
            m_nextLevel.SetActive(false);
        }
        else
        {
            m_toBeContinue.SetActive(false);
            m_nextLevel.SetActive(true);

            for (int i = 0; i < m_starNextList.Count; i++)
            {
                m_starNextList[i].SetActive(role2.starCount > i);
            }
            m_firstTileNext.text = role2.viewAtt1Name;

            // The current count and the next count go on two sprites of one preview bar, so the
            // growth shows as the gap between them.
            m_progressNext0.fillAmount = role1.att1Count * 1f / starCount;
            m_progressNext00.fillAmount = role2.att1Count * 1f / starCount;
            m_fistNumNext.SetValue("", role2.viewAtt1Num, role2.viewAtt1NumReal ? "P" : "");

            m_progressNext11.fillAmount = role2.Att2Count * 1f / starCount;
            m_progressNext1.fillAmount = role1.Att2Count * 1f / starCount;
            m_secondTitleNext.text = role2.viewAtt2Name;
            m_secondNumNext.SetValue("", role2.viewAtt2Num, role2.viewAtt1NumReal2 ? "P" : "");
        
            // The same carry-over rule as the current skill block holds for m_skillNext and
            // m_skillNoNext.
            if (role2.viewHasSkill)
            {
                m_skillCDNext.text = role2.viewSkillCD + "";
                m_skillIconNext.spriteName = role2.viewSkillIcon;
                m_skillNameNext.text = role2.viewSkillName;
            }
            else
            {
                m_skillNext.SetActive(false);
                m_skillNoNext.gameObject.SetActive(true);
            }
        }
    }



    /// <summary>
    /// Snowboard version of the single-level role init. It also sets the text of every m_cdWord
    /// label, and it uses snowboard icons and names.
    /// </summary>
    public void initBoardItem(DataSnowboardLevelVO role1, int starCount, int id , bool sm)
    {
        m_indexId = id;
        m_showMax = sm;

        for (int i = 0; i < m_starList.Count; i++)
        {
            m_starList[i].SetActive(role1.starCount > i);
        }
        if (sm)
        {
            for (int i = 0; i < 1; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + DataItemCenter.GetItemLevel(m_indexId);
            }
            for (int i = 1; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + 5;
            }
        }
        else
        {
            for (int i = 0; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + (DataItemCenter.GetItemLevel(m_indexId) + i / 2);
            }
        }


        // Runs before the bars are filled; these labels stay visible because this path never hides
        // them.
        foreach (var word in m_cdWord)
        {
            word.text = "CD减少";
        }

        sync_boardhead(id);
        m_progress0.fillAmount = role1.att1Count * 1f / starCount;
        m_firstTile.text = role1.viewAtt1Name;
        m_fistNum.SetValue("", role1.viewAtt1Num, role1.viewAtt1NumReal ? "P" : "");

        m_progress1.fillAmount = role1.Att2Count * 1f / starCount;
        m_secondTitle.text = role1.viewAtt2Name;
        m_secondNum.SetValue("", role1.viewAtt2Num, role1.viewAtt1NumReal2 ? "P" : "");

        if (role1.viewHasSkill)
        {
            m_skillCD.text = role1.viewSkillCD + "";
            m_skillIcon.spriteName = role1.viewSkillIcon;
            m_skillName.text = role1.viewSkillName + 1;
        }
        else
        {
            m_skill.SetActive(false);
            m_skillNo.gameObject.SetActive(true);
        }



    }


    /// <summary>
    /// Snowboard version of the two-level role init, with the same order of steps: frames, CD
    /// labels, ticks, head, current attributes and skill, then the role2 preview or the
    /// continuation object.
    /// </summary>
    public void initBoardItem(DataSnowboardLevelVO role1, DataSnowboardLevelVO role2, int starCount, int id , bool sm )
    {
        m_indexId = id;

        m_showMax = sm;
        for (int i = 0; i < m_starList.Count; i++)
        {
            m_starList[i].SetActive(role1.starCount > i);
        }
        if (sm)
        {
            for (int i = 0; i < 1; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + DataItemCenter.GetItemLevel(m_indexId);
            }
            for (int i = 1; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + 5;
            }
        }
        else
        {
            for (int i = 0; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + (DataItemCenter.GetItemLevel(m_indexId) + i / 2);
            }
        }


        foreach (var word in m_cdWord)
        {
            word.text = "CD减少";
        }
        // Must follow the frame setup only by convention; ticks depend on starCount alone and on
        // isNew.
        sync_tick(starCount);
        sync_boardhead(id);
        m_progress0.fillAmount = role1.att1Count * 1f / starCount;
        m_firstTile.text = role1.viewAtt1Name;
        m_fistNum.SetValue("", role1.viewAtt1Num, role1.viewAtt1NumReal ? "P" : "");

        m_progress1.fillAmount = role1.Att2Count * 1f / starCount;
        m_secondTitle.text = role1.viewAtt2Name;
        m_secondNum.SetValue("", role1.viewAtt2Num, role1.viewAtt1NumReal2 ? "P" : "");

        if (role1.viewHasSkill)
        {
            m_skillCD.text = role1.viewSkillCD + "";
            m_skillIcon.spriteName = role1.viewSkillIcon;
            m_skillName.text = role1.viewSkillName;
        }
        else
        {
            m_skill.SetActive(false);
            m_skillNo.gameObject.SetActive(true);
        }


        if (role2 == null)
        {
            m_toBeContinue.SetActive(true);
            m_nextLevel.SetActive(false);
        }
        else
        {
            m_toBeContinue.SetActive(false);
            m_nextLevel.SetActive(true);

            for (int i = 0; i < m_starNextList.Count; i++)
            {
                m_starNextList[i].SetActive(role2.starCount > i);
            }
            m_firstTileNext.text = role2.viewAtt1Name;

            m_progressNext0.fillAmount = role1.att1Count * 1f / starCount;
            m_progressNext00.fillAmount = role2.att1Count * 1f / starCount;
            m_fistNumNext.SetValue("", role2.viewAtt1Num, role2.viewAtt1NumReal ? "P" : "");

            m_progressNext11.fillAmount = role2.Att2Count * 1f / starCount;
            m_progressNext1.fillAmount = role1.Att2Count * 1f / starCount;
            m_secondTitleNext.text = role2.viewAtt2Name;
            m_secondNumNext.SetValue("", role2.viewAtt2Num, role2.viewAtt1NumReal2 ? "P" : "");
            if (role2.viewHasSkill)
            {
                m_skillCDNext.text = role2.viewSkillCD + "";
                m_skillIconNext.spriteName = role2.viewSkillIcon;
                m_skillNameNext.text = role2.viewSkillName;
            }
            else
            {
                m_skillNext.SetActive(false);
                m_skillNoNext.gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Weapon version of the single-level init. The head helper is chosen by sm: with sm it shows
    /// the weapon and the next id side by side, otherwise the same weapon in every slot. The
    /// m_cdWord labels get a different text than in the other inits.
    /// </summary>
    public void initWeaponItem(DataWeaponLevelVO weapon1,  int starCount, int id, bool sm)
    {
        m_indexId = id;
        m_showMax = sm;

        for (int i = 0; i < m_starList.Count; i++)
        {
            m_starList[i].SetActive(weapon1.starCount > i);
        }
        if (sm)
        {
            for (int i = 0; i < 1; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + DataItemCenter.GetItemLevel(m_indexId);
            }
            for (int i = 1; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + 5;
            }
            // Evolution layout: slot 1 shows weapon id + 1 (or 1101 when id is 0).
            sync_weaponhead(true, id);
        }
        else
        {
            for (int i = 0; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + (DataItemCenter.GetItemLevel(m_indexId) + i / 2);
            }
            sync_weaponhead(false, id);
        }



        foreach (var word in m_cdWord)
        {
            word.text = "武器技能";
        }

        m_progress0.fillAmount = weapon1.att1Count * 1f / starCount;

        m_firstTile.text = weapon1.viewAtt1Name;
        m_fistNum.SetValue("", weapon1.viewAtt1Num, weapon1.viewAtt1NumReal ? "P" : "");

        m_progress1.fillAmount = weapon1.Att2Count * 1f / starCount;
        m_secondTitle.text = weapon1.viewAtt2Name;
        m_secondNum.SetValue("", weapon1.viewAtt2Num, weapon1.viewAtt1NumReal2 ? "P" : "");

        if (weapon1.viewHasSkill)
        {
            m_skillCD.text = weapon1.viewSkillCD + "";
            m_skillIcon.spriteName = weapon1.viewSkillIcon;
            m_skillName.text = weapon1.viewSkillName;
        }
        else
        {
            m_skill.SetActive(false);
            m_skillNo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Two-level weapon init. It ignores the sm argument for layout and works out its own value
    /// from weapon data. It repositions the skill labels, hides the skill icon and all CD words,
    /// and then fills the weapon2 preview or shows the continuation object.
    /// </summary>
    public void initWeaponItem(DataWeaponLevelVO weapon1,DataWeaponLevelVO weapon2, int starCount, int id, bool sm)
    {
        m_indexId = id;
        m_showMax = sm;

        for (int i = 0; i < m_starList.Count; i++)
        {
            m_starList[i].SetActive(weapon1.starCount > i);
        }
        // The evolution layout applies only when the weapon's classLevel is below 2 and its item
        // level is 5 or more. For example, classLevel 1 and level 5 gives true; classLevel 2 gives
        // false whatever the level.
        if (DataCenter.GetDataWeapon(m_indexId).classLevel < 2 && DataItemCenter.GetItemLevel(m_indexId) >= 5)
            sm = true;
        else sm = false;  
        if (sm)
        {
            // In this layout the first frame is fixed at level 5 and the rest at level 1, unlike
            // the other inits, which read the item level.
            for (int i = 0; i < 1; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + 5;
            }
            for (int i = 1; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + 1;
            }
            sync_weaponhead(true, id);
        }
        else
        {
            for (int i = 0; i < m_heroBackground.Count; i++)
            {
                m_heroBackground[i].spriteName = "sj-tou-xiang-kuang-" + (DataItemCenter.GetItemLevel(m_indexId) + i / 2);
            }
            sync_weaponhead(false, id);
        }
            


        // This text is written but the labels are hidden further down, so it does not show after
        // this call.
        foreach (var word in m_cdWord)
        {
            word.text = "CD减少";
        }
        sync_tick(starCount);
        m_progress0.fillAmount = weapon1.att1Count * 1f / starCount;

        m_firstTile.text = weapon1.viewAtt1Name;
        m_fistNum.SetValue("", weapon1.viewAtt1Num, weapon1.viewAtt1NumReal ? "P" : "");

        m_progress1.fillAmount = weapon1.Att2Count * 1f / starCount;
        m_secondTitle.text = weapon1.viewAtt2Name;
        m_secondNum.SetValue("", weapon1.viewAtt2Num, weapon1.viewAtt1NumReal2 ? "P" : "");

        // Shows the level label and moves the CD, name and level labels to fixed local positions,
        // then hides the skill icon; the icon sprite is still assigned.
        if (weapon1.viewHasSkill)
        {
            weaponLvLablePre.SetActive(true);
            weaponLvLablePre.transform.localPosition = new Vector3(-25, -38, 0);
            m_skillCD.text = weapon1.viewSkillCD + "";
            m_skillCD.transform.localPosition = new Vector3(-8, 6);
            m_skillIcon.spriteName = weapon1.viewSkillIcon;
            m_skillIcon.gameObject.SetActive(false);
            m_skillName.text = weapon1.viewSkillName;
            m_skillName.transform.localPosition = new Vector3(0, 17, 0);
                 
        }
        else
        {
            m_skill.SetActive(false);
            m_skillNo.gameObject.SetActive(true);
        }

        // Hides every CD-time object and every CD word label after the skill block is set, whether
        // or not the weapon has a skill.
        for (int i = 0; i < cdTimeWord.Length; i++)
        {
            cdTimeWord[i].SetActive(false);
        }

        for (int i = 0; i < m_cdWord.Count; i++)
        {
            m_cdWord[i].gameObject.SetActive(false);
        }


        // A null weapon2 shows the continuation object in place of the preview.
        if (weapon2 == null)
        {
            m_toBeContinue.SetActive(true);
            m_nextLevel.SetActive(false);
        }
        else
        {
            m_toBeContinue.SetActive(false);
            m_nextLevel.SetActive(true);

            for (int i = 0; i < m_starNextList.Count; i++)
            {
                m_starNextList[i].SetActive(weapon2.starCount > i);
            }
            m_firstTileNext.text = weapon2.viewAtt1Name;

            // Current and next counts share one preview bar, as in the role and board inits.
            m_progressNext0.fillAmount = weapon1.att1Count * 1f / starCount;
            m_progressNext00.fillAmount = weapon2.att1Count * 1f / starCount;
            m_fistNumNext.SetValue("", weapon2.viewAtt1Num, weapon2.viewAtt1NumReal ? "P" : "");

            m_progressNext11.fillAmount = weapon2.Att2Count * 1f / starCount;
            m_progressNext1.fillAmount = weapon1.Att2Count * 1f / starCount;
            m_secondTitleNext.text = weapon2.viewAtt2Name;
            m_secondNumNext.SetValue("", weapon2.viewAtt2Num, weapon2.viewAtt1NumReal2 ? "P" : "");

            // The preview skill block gets the same label positions and hidden icon as the current
            // one, so both columns line up.
            if (weapon2.viewHasSkill)
            {
                weaponLvLableNext.SetActive(true);
                weaponLvLableNext.transform.localPosition = new Vector3(-25, -38, 0);
                m_skillCDNext.text = weapon2.viewSkillCD + "";
                m_skillCDNext.transform.localPosition = new Vector3(-8, 6);
                m_skillIconNext.spriteName = weapon2.viewSkillIcon;
                m_skillIconNext.gameObject.SetActive(false);
                m_skillNameNext.text = weapon2.viewSkillName;
                m_skillNameNext.transform.localPosition = new Vector3(0, 17, 0);
            
            }
            else
            {
                m_skillNext.SetActive(false);
                m_skillNoNext.gameObject.SetActive(true);
            }
        }
    }
}
