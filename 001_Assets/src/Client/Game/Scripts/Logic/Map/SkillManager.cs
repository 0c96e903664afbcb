/*
 * Chooses at most one avatar skill for the current level and advances it every frame. InitSkill
 * reads the selected main role id, and CreatSkill builds the matching BaseAvatarSkill subclass
 * only when the level type fits that role. It hands the skill one of the four inspector-tuned
 * AttSkill settings, adds cooldown bonuses from role level and snowboard level, then calls the
 * skill's parameterless InitSkill. Skills read SkillManager.instance during that call, so Awake
 * has to have run first. HasSkill tells other code whether a skill exists.
 */
using UnityEngine;

[System.Serializable]
public class AttSkill
{
    public float gapTime = 30;
    public float duration = 4;
}

/// <summary>
/// 技能管理
/// </summary>
public class SkillManager : MonoBehaviour
{
    #region field

    public static SkillManager instance = null;//单例

    /// <summary>
    /// Each AttSkill is passed by reference to its skill, so the skill reads and changes this same
    /// object.
    /// </summary>
    public AttSkill attStopTime      = new AttSkill();
    public AttSkill attStopFuel      = new AttSkill();
    public AttSkill attAutoSpeedUp   = new AttSkill();
    public AttSkill attAddFruit      = new AttSkill();

    /// <summary>
    /// Remains null when no skill matches; Update and HasSkill both test it.
    /// </summary>
    private BaseAvatarSkill avatarSkill = null;
    #endregion

    #region method
    public static bool HasSkill()
    {
        return (instance != null && instance.avatarSkill != null);
    }

    void Awake() 
    {
        instance = this;
    }


    /// <summary>
    /// 初始化技能
    /// </summary>
    public void InitSkill()
    {
		int avatarId = GameDataManager.getVali(G_DataType.BALANCE_MAIN_ROLE_ID, false);
        this.UpgradeSkill(avatarId);
        this.CreatSkill(avatarId);
    }

    void Update()
    {
        if (avatarSkill != null)
        {
            avatarSkill.Update(Time.deltaTime);
        }
    }

    /// <summary>
    /// 创建技能
    /// </summary>
    private void CreatSkill(int avatarId)
    {
        DataLevelVO levelVO = LevelMgr.instance.currLevelVO;
        // Any id outside 101–104, or a level type that does not match the role, leaves avatarSkill
        // null. For example, role 102 on an ET_Collect level gets no skill.
        switch (avatarId)
        {
           
            case 102:   //水母 加速技能
                {
                    if (levelVO.levelType == LevelType.ET_RaiseSpeed)
                    {
                        avatarSkill = new SkillAutoSpeedUp();
                        avatarSkill.InitSkill(attAutoSpeedUp);
                    }
                }
                break;
                
            case 101:   //小鸟 停止时间
                {
                    if (levelVO.levelType == LevelType.ET_Collect)
                    {
                        avatarSkill = new SkillStopTime();
                        avatarSkill.InitSkill(attStopTime);
                    }
                }
                break;

            case 103:   //松鼠 暂停耗电
                {
                    if (levelVO.levelType == LevelType.ET_Energy)
                    {
                        avatarSkill = new SkillStopFuel();
                        avatarSkill.InitSkill(attStopFuel);
                    }
                }
                break;

            case 104:   //松鼠 添加水果
                {
                    if (levelVO.levelType == LevelType.ET_Score)
                    {
                        avatarSkill = new SkillAddFruit();
                        avatarSkill.InitSkill(attAddFruit);
                    }
                }
                break;
        }

        // The order matters here. InitSkill(AttSkill) has already set the attSkill that SetSkillCD
        // writes to, and the parameterless InitSkill runs last so the timers start from the raised
        // gapTime. For example, gapTime 30 with a role bonus of 2 and a snowboard bonus of 3 gives
        // a 35 second cooldown.
        if (avatarSkill != null)
        {
            float skillCDAdd = 0;
            skillCDAdd += UpdateRoleCD(avatarId);
            skillCDAdd += updateSnowboardCD(avatarId);
            avatarSkill.SetSkillCD(skillCDAdd);
            avatarSkill.InitSkill();
        }
    }


    /// <summary>
    /// 根据角色等级，增加技能冷却时间
    /// </summary>
    /// <param name="avatarId"></param>
    /// <returns></returns>
    private float UpdateRoleCD(int avatarId)
    {
        // The row is chosen by the role's current item level; a level outside 1–5 yields id 0,
        // which is passed on as is.
        int levelId = this.GetLevelId(avatarId, DataCenter.GetDataRole(avatarId));
        DataRoleLevelVO roleLevelVO = DataCenter.GetDataRoleLevel(levelId);
        return roleLevelVO.skillCDAdd;
    }


    /// <summary>
    /// 根据滑板等级，增加技能冷却时间
    /// </summary>
    /// <param name="avatarId"></param>
    private float updateSnowboardCD(int avatarId)
    {
        int snowboarId = DataCenter.GetDataRole(avatarId).snowboard;
        // The snowboard bonus counts only for the selected slide or id 968; otherwise it adds 0.
        if (snowboarId == GameDataManager.getVali(G_DataType.BALANCE_MAIN_SLIDE_ID, false) || snowboarId == 968)
        {
            int levelId = this.GetLevelId(snowboarId, DataCenter.GetDataSnowboard(snowboarId));
            return DataCenter.GetDataSnowboardLevel(levelId).skillCDAdd;
        }

        return 0;
    }

    /// <summary>
    /// 根据物品等级获取等级ID
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="equipVO"></param>
    private int GetLevelId(int itemId, DataEquipVO equipVO)
    {
        int itemLevel = DataItemCenter.GetItemLevel(itemId);
        // Item level 3, for example, returns level3Id.
        switch (itemLevel)
        {
            case 1:
                return equipVO.level1Id;
            case 2:
                return equipVO.level2Id;
            case 3:
                return equipVO.level3Id;
            case 4:
                return equipVO.level4Id;
            case 5:
                return equipVO.level5Id;
        }

        return 0;
    }

    private void UpgradeSkill(int avatarId)
    {
    }

    #endregion
}
