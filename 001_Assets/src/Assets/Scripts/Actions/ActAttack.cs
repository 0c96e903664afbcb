/*
 * Attack state in which the avatar chases its hit target and strikes it. GetIn readies the attack,
 * shows the weapon and marks the target Hurt. Each Update either falls back to floor movement when
 * the target can't be reached, or closes in on a straight line and starts the attack once it is
 * within strike distance. GetOut restores the road once, counts a kill when the target's life is
 * at or below zero, and breaks the attack.
 */
using UnityEngine;

public class ActAttack: IAction
{
    const float attackStartTime = 0.5f;
    /// <summary>
    /// Set once physics.RestRoad has run. SetSimpleMove clears it during the chase, so the next
    /// floor move or GetOut restores the road exactly once.
    /// </summary>
    bool isInit = false;

    public ActAttack(Avatar avatar)
        : base(avatar, ActionCode.Attack)
    {
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        Debug.Log("ActAttack GetIn ");
        avatar.attackAction.AttackReady();
        avatar.SetWeapon(true);
        avatar.GetHitAvatar().flags.hitType = AvatarHitType.Hurt;

        SoundManager.Instance.PlayFx(SndIdInGame.SndFightAttack);
        avatar.flags.avatarWeaponHideTime = 0;
    }

    public override void GetOut()
    {
        Debug.Log("ActAttack GetOut ");
        InitAvatarSite();

        //如果抓到鬼
        Avatar hitAvatar = avatar.GetHitAvatar();
        if (hitAvatar != null && hitAvatar.flags.life <= 0)
        {
            flags.killGhostCount++;
            PortMgr.portUI.GameViewKillGhost(((DataEquipVO)hitAvatar.dataRoleVO).id - 100, flags.killGhostCount, ((DataEquipVO)hitAvatar.dataRoleVO).name);
        }

        avatar.attackAction.AttackBreak();
    }

    public override void Update(float dt)
    {

        Avatar hitAvatar = avatar.GetHitAvatar();

        // The chase stops when there is no target, when the target has travelled less than this
        // avatar, when their heights differ by more than 2 units, or when the target is no longer
        // marked for a hit.
        if (hitAvatar == null
            || hitAvatar.flags.travelledDistance < flags.travelledDistance
            || Mathf.Abs(hitAvatar.trans.position.y - avatar.trans.position.y) > 2.0f
            || hitAvatar.flags.hitType == AvatarHitType.None)
        {
            flags.hitType = AvatarHitType.None;
            UpdateMove(dt);
            return;
        }


        ActionCode hitCode = hitAvatar.avatarStateMachine.GetCurrentState();

        // The target must also be in no state, attacking or sliding; any other state cancels the
        // hit.
        if (hitCode != ActionCode.None
           && hitCode != ActionCode.Attack
           && hitCode != ActionCode.Sliding)
        {
            flags.hitType = AvatarHitType.None;
            UpdateMove(dt);
            return;
        }

        bool isEnd = false;
        UpdateMove(hitAvatar, ref isEnd, dt);
        // Reaching the target ends the approach only while this avatar's hitType is Move: the
        // avatar copies the target's rotation, switches to Hit and starts the attack.
        if (flags.hitType == AvatarHitType.Move)
        {
            if (isEnd)
            {
                avatar.trans.rotation = hitAvatar.trans.rotation;
                flags.hitType = AvatarHitType.Hit;
                avatar.attackAction.AttackStart();
            }
            return;
        }
    }

    void UpdateMove(Avatar hitAvatar, ref bool isEnd, float dt)
    {
        SetSimpleMove();

        float dis = Vector3.Distance(hitAvatar.trans.position, avatar.trans.position);

        avatar.trans.LookAt(hitAvatar.trans);

        float moveSpeed = dt * (attributes.attackMoveSpeed + hitAvatar.physics.GetEngineSpeed());
        // Example: dt 0.02, attackMoveSpeed 10 and a target engine speed of 20 give a step of 0.6.
        // With a strike distance of 1 and the avatars 1.5 units apart, 1.6 ≥ 1.5, so the step is
        // cut to 0.5, and the lerp fraction 0.5/1.5 stops the avatar exactly 1 unit short.
        if (moveSpeed + attributes.attackHitMoveDistanc >= dis)
        {
            isEnd = true;
            moveSpeed = dis - attributes.attackHitMoveDistanc;
        }

        Vector3 start = Vector3.Lerp(avatar.trans.position, hitAvatar.trans.position, moveSpeed / dis);
        physics.MoveAvatarSimple(start, avatar.trans.rotation, false);
    }

    void UpdateMove(float dt)
    {
        InitAvatarSite();
        physics.MoveAvatarOnFloor(dt);
    }

    void InitAvatarSite()
    {
        if (isInit)
            return;
        isInit = true;
        physics.RestRoad();
    }

    void SetSimpleMove()
    {
        isInit = false;
    }
}
