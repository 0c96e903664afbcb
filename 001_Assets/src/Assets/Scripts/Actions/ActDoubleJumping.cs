/*
 * Double-jump state whose only per-frame work is moving the avatar through the air with physics;
 * entering sets nothing up and no values are changed on exit.
 */
using UnityEngine;

public class ActDoubleJumping : IAction
{
    public ActDoubleJumping(Avatar avatar)
        : base(avatar, ActionCode.DoubleJumping)
    { }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
    }

    public override void GetOut()
    {
        if (stateMahcine.GetNextActionState() == ActionCode.None ||
            stateMahcine.GetNextActionState() == ActionCode.Sprinting)
        {
        }
    }

    public override void Update(float dt)
    {
        physics.MoveAvatarOnAir(dt);
    }
}
