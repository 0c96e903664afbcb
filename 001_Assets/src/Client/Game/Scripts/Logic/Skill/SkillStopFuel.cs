/*
 * Cycles between a gapTime cooldown and a duration-long active phase, starting in cooldown.
 * avatarFlags.energyStop is set on every phase change: true while active and false during
 * cooldown. The game view gets the phase and remaining time each tick.
 */
using UnityEngine;

public class SkillStopFuel: BaseAvatarSkill
{
	#region field
    bool isCD = true;
    private float timeCurr = -1;
    private float timeTotal = -1;

    private AvatarFlags avatarFlags;
	#endregion

	#region method
	override public void InitSkill()
    {
        base.InitSkill();
        avatarFlags = CharHelper.GetAvatarFlags(); 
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

        // The flag is written in both directions, so it is cleared again when cooldown resumes,
        // including on the first SetCD(true).
        avatarFlags.energyStop = !isCD;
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

            PortMgr.portUI.GameViewSkillStopFuel(isCD, timeCurr, timeTotal);
        }
    }
	#endregion
}
