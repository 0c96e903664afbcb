using UnityEngine;

/// <summary>
/// Standing on the start line until the race begins (EvnVersusStartEnd): no engine, only gravity keeps the avatar on the floor.
/// </summary>
public class ActWaitingVersusStart : IAction
{
    public ActWaitingVersusStart(Avatar avatar) : base(avatar, ActionCode.WaitingStartVersus)
    {
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        physics.SetEngineSpeed(0f);
        physics.SetGravitySpeed(0f);
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
        physics.SetEngineSpeed(0f);
        physics.MoveAvatarSimple(dt, physics.IsOnFloor());
    }
}
