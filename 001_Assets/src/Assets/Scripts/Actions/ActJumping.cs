/*
 * Basic jump, also used as the base of ActGrindingJumping. GetIn records the take-off position,
 * sets the upward speed from the current engine speed and clears the jump input; Update moves the
 * avatar through the air. For the player it also times the flight for sound and score.
 */
using UnityEngine;

public class ActJumping : IAction
{
    const float flyMinTime = 0.6f;
    const float flyStartTime = 0.2f;


    public ActJumping(Avatar avatar)
        : this(avatar, ActionCode.Jumping)
    {
    }

    public ActJumping(Avatar avatar, ActionCode code)
        : base(avatar, code)
    {
    }

    public override bool CanGetIn()
    {
        return true;
    }

    /// <summary>
    /// Player-only flight timer, reset on entry.
    /// </summary>
    float flyTime = 0;
    public override void GetIn(params object[] list)
    {
        flags.jumpFromPosition = avatar.trans.position;

        SetGravitySpeed();
        avatar.avatarInput.Jump = false;

        if (avatar.IsPlayer)
        {
            flyTime = 0;
            LevelMgr.instance.scoreFlags.RestJump();
        }
    }

    public override void GetOut()
    {
        if (avatar.IsPlayer)
        {
            if(SoundManager.Instance.IsPlayingFx(SndIdInGame.SndFly))
            {
                SoundManager.Instance.StopFx(SndIdInGame.SndFly);
            }
        }
    }

    public override void Update(float dt)
    {
        if (avatar.IsPlayer)
        {
            //加入飞行的处理
            if(flyTime >= 0)
            {
                flyTime += dt;
                // After 0.2 s the fly sound starts if it is not already playing; after 0.6 s
                // AddJump is called on every further frame.
                if (flyTime > flyStartTime)
                {
                    if (!SoundManager.Instance.IsPlayingFx(SndIdInGame.SndFly))
                    {
                        SoundManager.Instance.PlayFx(SndIdInGame.SndFly);
                    }
                }

                if (flyTime > flyMinTime)
                {
                    LevelMgr.instance.scoreFlags.AddJump();
                }
            }
        }

        MoveAvatar(dt);
    }
    void SetGravitySpeed()
    {
        // Example: engine speed 20 with JumpSpeedMul 0.5 gives 10, which is then held between
        // JumpSpeedMin and JumpSpeedMax.
        float newSpeed = Mathf.Clamp(physics.GetEngineSpeed() * attributes.JumpSpeedMul, attributes.JumpSpeedMin, attributes.JumpSpeedMax);

        physics.SetGravitySpeed(newSpeed);
    }

    void MoveAvatar(float dt)
    {
        physics.MoveAvatarOnAir(dt);
    }
}
