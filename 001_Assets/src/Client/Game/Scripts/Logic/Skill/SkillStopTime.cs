/*
 * Cycles between a gapTime cooldown and a duration-long active phase, starting in cooldown.
 * levelFlags.gameTimeStop is held true only while the skill is active. Each tick reports the phase
 * and remaining time to the game view.
 */
using UnityEngine;
using HuaXue;

public class SkillStopTime : BaseAvatarSkill
{
	#region field
    bool isCD = true;
    private float timeCurr = -1;
    private float timeTotal = -1;
	#endregion

	#region method
	override public void InitSkill()
    {
        base.InitSkill();
        this.SetCD(true);
    }
	
	// Update is called once per frame
	override protected void OnUpdate (float dt) 
    {
        base.OnUpdate(dt);
        UpdateSkill(dt);
    }

    private void SetCD(bool val)
    {
		DortanorLog.Log ("Skill SetCD");
        isCD = val;
        if (isCD)
        {
            timeCurr = attSkill.gapTime;
        }
        else
        {
            timeCurr = attSkill.duration;
        }
        timeTotal = timeCurr;

        // This needs levelMgr, so SetCD can run only after base.InitSkill has set it. The flag is
        // cleared again when cooldown resumes.
        levelMgr.levelFlags.gameTimeStop = !isCD;
        if (!isCD)
        {
            PlaySkillSnd();
        }
    }

    /// <summary>
    /// 更新技能
    /// </summary>
    /// <param name="dt"></param>
    private void UpdateSkill(float dt)
    {
        if (timeCurr > 0)
        {
            timeCurr -= dt;
            if (timeCurr <= 0)
            {
                this.SetCD(!isCD);
            }

            PortMgr.portUI.GameViewSkillStopTime(isCD, timeCurr, timeTotal);
        }
    }
	#endregion
	
}
