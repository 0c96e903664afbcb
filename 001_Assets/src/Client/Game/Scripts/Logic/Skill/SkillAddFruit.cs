/*
 * Counts down gapTime seconds over and over. Each time the countdown reaches zero it restarts and
 * adds fruit of the level's star type to the level's star counts. Progress is reported to the game
 * view on every tick, and unlike the other skills there is no active phase.
 */
using UnityEngine;

public class SkillAddFruit: BaseAvatarSkill
{
	#region field
    private float timeCurr  = -1;
    private float timeTotal = -1;
    
    private LevelStarType starType = 0;
	#endregion

	#region method
	override public void InitSkill()
    {
        base.InitSkill();
        starType = levelMgr.currLevelVO.starType;
        this.SetCD();
    }
	
	// Update is called once per frame
	override protected void OnUpdate (float dt) 
    {
        base.OnUpdate(dt);
        UpdateSkill(dt);
    }

    private void SetCD()
    {
        timeCurr = attSkill.gapTime;
        timeTotal = timeCurr;
    }

    /// <summary>
    /// 更新技能
    /// </summary>
    /// <param name="dt"></param>
    private void UpdateSkill(float dt)
    {
        // A gapTime of 0 or less leaves timeCurr non-positive, so the skill never fires.
        if (timeCurr > 0)
        {
            timeCurr -= dt;
            if (timeCurr <= 0)
            {
                // The timer is reset before the UI call, so on the firing tick the view receives a
                // full timer with false as the first argument.
                this.SetCD();

                AddFruit();
                PlaySkillSnd();
                PortMgr.portUI.GameViewSkillAddFruit(false, timeCurr, timeTotal, starType);
            }
            else
            {
                PortMgr.portUI.GameViewSkillAddFruit(true, timeCurr, timeTotal, starType);
            }
        }
    }

    private void AddFruit()
    {
        // duration serves as a count here and is truncated, so 4.9 adds 4. Star types outside the
        // four fruit cases add nothing.
        int addCount = (int)attSkill.duration;
        switch (starType)
        {
            case LevelStarType.friut_gold:
                levelMgr.starFlags.goldCount += addCount;
                break;

            case LevelStarType.friut_banana:
                levelMgr.starFlags.bananaCount += addCount;
                break;

            case LevelStarType.friut_pineapple:
                levelMgr.starFlags.pineappleCount += addCount;
                break;

            case LevelStarType.friut_strawberry:
                levelMgr.starFlags.strawberryCount += addCount;
                break;
        }
    }

	#endregion
}
