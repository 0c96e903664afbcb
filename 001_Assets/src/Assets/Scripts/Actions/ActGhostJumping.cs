/*
 * Jump state for ghost avatars that reports the Jumping code and leaves entry, exit and per-frame
 * update empty.
 */
using UnityEngine;

public class ActGhostJumping : IAction
{
    public ActGhostJumping(Avatar avatar)
        : base(avatar, ActionCode.Jumping)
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
