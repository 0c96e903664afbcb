/*
 * Runs a melee attack for one avatar as two parallel timers. AttackReady plays the ready animation
 * and arms the attack, AttackStart plays the hit animation and starts both timelines, and
 * Update(dt) advances them each frame. The attack timeline ends the attack after
 * avatar.flags.hitCount steps or at the end of its list. The hit timeline hurts the target once
 * per step and then calls SetHrip on it. Subclasses supply animation names and step durations in
 * InitAttack, and hooks fire on ready, on hit start and on end.
 */
using UnityEngine;

public class IAttack{
    public AttackType attackType = AttackType.None;
    /// <summary>
    /// AttackReady sets isAttack, which makes EndAttack's animation and callbacks run once per
    /// attack.
    /// </summary>
    bool isAttack = false;
    bool attackEnd = false;
    int attackInd = -1; //0为准备，1至hitCount为击打次数
    int hitInd = -1;
    protected Avatar avatar;
	
    public virtual void InitAttack(Avatar avatarVal){
        SetAvatar(avatarVal);
    }

    public void AttackStart()
    {
        StartHit();
        StartAttack();
    }
    public void AttackBreak()
    {
        EndAttack();
    }
    public void Update(float dt)
    {
        UpdateAttack(dt);
        UpdateHit(dt);
    }

    // ----------------------------------------
    void SetAvatar(Avatar avatarVal){
        avatar = avatarVal;
    }

    // 动作准备
    string readyAction;
    protected void SetReadyAction(string readyActionVal){
        readyAction = readyActionVal;
    }
    public void AttackReady(){
        isAttack = true;
        attackEnd = false;
        PlayAnim(readyAction);
        attackInd = -1;
        hitInd = -1;
        OnAttackReady();
    }
    protected virtual void OnAttackReady(){

    }

    public bool AttackEnd(){
        return attackEnd;
    }

    // 动作单位时间周期,包括准备
    float[] attackTimeList;
    protected void SetAttackTimeList(float[] attackTimeListtVal){
        attackTimeList = attackTimeListtVal;
    }

    float attackTimeCurr;

    void StartAttack(){
        attackInd = 0;
        attackTimeCurr = 0;
    }
    void UpdateAttack(float dt)
    {
        if (attackInd < 0) return;
        attackTimeCurr += dt;
        // Leftover time carries into the next step, e.g. Stick's 0.27 s step with 0.30 s elapsed
        // leaves 0.03 s. At most one step advances per call.
        if(attackTimeCurr >= attackTimeList[attackInd]){
            attackTimeCurr -= attackTimeList[attackInd];
            attackInd ++;
            if(attackInd >= avatar.flags.hitCount || attackInd >= attackTimeList.Length){
                EndAttack();
            }
        }
    }
    void EndAttack()
    {
        Debug.Log("EndAttack isAttack:" + isAttack + " attackInd:" + attackInd + " hitInd:" + hitInd);
        attackInd = -1;
        Avatar hitAvatar = avatar.GetHitAvatar();
        // A positive hitInd means hits were still pending, so the target gets the SetHrip call
        // that the hit timeline would have made at its end.
        if (hitInd > 0)
        {
            avatar.GetHitAvatar().SetHrip();
        }
        if (hitAvatar.flags.hitType == AvatarHitType.Hurt)
        {
            hitAvatar.flags.hitType = AvatarHitType.None;
        }
        hitInd = -1;
        if(isAttack){
            isAttack = false;
            PlayAnim("AvatarHitWait");
            avatar.AttackEnd();
            OnAttackEnd();
        }
    }
    protected virtual void OnAttackEnd(){
        
    }
    // 动作受击时间周期
    float[] hitTimeList;
    protected void SetHitTimeList(float[] hitTimeListVal){
        hitTimeList = hitTimeListVal;
    }

    float hitTimeCurr;
    void StartHit(){
        hitTimeCurr = 0;
        hitInd = 0;
        PlayAnim(hitAction);
		OnAttackHit();
    }

    protected virtual void OnAttackHit(){}

    void UpdateHit(float dt)
    {
        if (hitInd < 0)return;
        hitTimeCurr += dt;
        if(hitTimeCurr >= hitTimeList[hitInd]){
            hitTimeCurr -= hitTimeList[hitInd];
            // hitInd is incremented before SetAvatarHurt, so the first hurt call gets 1. With
            // Shield's {0.27, 0.48, 0.36}, hurts land at 0.27, 0.75 and 1.11 s.
            hitInd ++;
            avatar.SetAvatarHurt(hitInd);
            CameraFollowPlayer.Instance.AttackShake();
            if (hitInd >= hitTimeList.Length)
            {
                hitInd = -1;
                avatar.GetHitAvatar().SetHrip();
            }
        }
    }

    string hitAction;
    public void SetHitAction(string val){
        hitAction = val;
    }

    void PlayAnim(string str){
        avatar.avatarAnimation.avatarAnimator.Play(str);
    }
}
