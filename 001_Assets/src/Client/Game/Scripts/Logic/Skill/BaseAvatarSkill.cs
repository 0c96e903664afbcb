/*
 * Base class for the avatar skills. SkillManager first passes in the AttSkill settings, may then
 * add cooldown through SetSkillCD, and finally calls the virtual InitSkill, which subclasses
 * extend to fetch the managers. Update forwards frame time to OnUpdate only in the versus state
 * while the game is not paused.
 */
using UnityEngine;

public class  BaseAvatarSkill
{
	#region field
    private bool			    firstSkill = true;
    protected SkillManager      skillMgr;
    protected LevelMgr          levelMgr;
	protected AttSkill attSkill;
	#endregion

	#region method
    public void InitSkill(AttSkill attSkillVal)
    {
        this.attSkill = attSkillVal;
    }

    /// <summary>
    /// 技能冷却增加
    /// </summary>
    /// <param name="cdVal">skillCDAdd</param>
    public void SetSkillCD(float cdVal)
    {
        attSkill.gapTime += cdVal;
        Debug.Log("attSkill___" + attSkill.gapTime);
    }


    public virtual void InitSkill()
    {
        this.skillMgr = SkillManager.instance;
        this.levelMgr = LevelMgr.instance;       
    }

	public void Update (float dt) 
    {
        if (VersusMgr.instance.GetState() == VersusState.versus && !PauseManager.Pause)
            OnUpdate(dt);
    }
   
    virtual protected void OnUpdate(float dt)
    {
    }
    protected void PlaySkillSnd()
    {
        if (firstSkill)
        {
            firstSkill = false;
        }
    }
	#endregion
	
}
