using UnityEngine;

/// <summary>
/// The avatar's race is over (EvnVersusEnd): no more speed-ups nor steering, it slides on while AvatarFlags fades its engine out.
/// </summary>
public class ActVersusFinished : IAction
{
    public ActVersusFinished(Avatar avatar) : base(avatar, ActionCode.VersusFinished)
    {
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        flags.SetSpeedUp(SpeedUpType.NONE, 0f);

        if (avatar.avatarInput is PlayerAvatarInput)
            ((PlayerAvatarInput)avatar.avatarInput).ignoreMovementInput = true;
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
        if (physics.IsOnFloor())
            physics.MoveAvatarOnFloor(dt);
        else
            physics.MoveAvatarOnAir(dt);
    }
}
