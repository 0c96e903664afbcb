/*
 * Alternates between a gapTime cooldown and a duration-long active phase, starting in cooldown.
 * Entering the active phase plays the skill sound and starts a normal speed-up on the avatar. Each
 * tick reports the phase and remaining time to the game view.
 */
using UnityEngine;

public class SkillAutoSpeedUp: BaseAvatarSkill
{
	#region field
    bool isCD = true;
    private float timeCurr = -1;
    private float timeTotal = -1;

    private AvatarFlags avatarFlags;
    private AvatarAttributes attributes;
	#endregion

	#region method
	override public void InitSkill()
    {
        base.InitSkill();
        avatarFlags = CharHelper.GetAvatarFlags();
        attributes = CharHelper.GetAvatar().attributes;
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

        if (!isCD)
        {
            PlaySkillSnd();
            // The speed-up lasts duration plus the avatar's SpeedSkillStartTime, for example 4 + 1
            // = 5 seconds, so it can outlast the active phase.
            avatarFlags.SetSpeedUp(SpeedUpType.Normal, attSkill.duration + attributes.SpeedSkillStartTime);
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
                // Any overshoot below zero is dropped, and the next phase starts at its full
                // length.
                this.SetCD(!isCD);
            }

            PortMgr.portUI.GameViewSkillAutoSpeedUp(isCD, timeCurr, timeTotal);
        }
    }

	#endregion
}
