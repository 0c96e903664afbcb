/*
 * Double-jump state for ghost avatars that reports the DoubleJumping code; its entry, exit and
 * per-frame update are all empty.
 */
using UnityEngine;

public class ActGhostDoubleJumping : IAction
{
    public ActGhostDoubleJumping(Avatar avatar)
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
    }

    public override void Update(float dt)
    {
    }
}
