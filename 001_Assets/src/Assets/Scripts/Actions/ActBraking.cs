/*
 * Braking state: entering clears the braking timer and direction, and each frame adds the elapsed
 * time to the timer before physics applies braking movement.
 */
using UnityEngine;
public class ActBraking : IAction
{
    public ActBraking(Avatar avatar)
        : base(avatar, ActionCode.Braking)
    { }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        flags.brakingTime = 0;
        flags.brakingDirection = 0.0f;
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
        flags.brakingTime += dt;
        physics.MoveAvatarBraking(dt);
    }
}
