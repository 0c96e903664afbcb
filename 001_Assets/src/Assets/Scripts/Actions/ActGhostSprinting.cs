/*
 * Sprint state for ghost avatars that reports the Sprinting code and leaves entry, exit and update
 * empty.
 */
using UnityEngine;
public class ActGhostSprinting : IAction
{
    public ActGhostSprinting(Avatar avatar)
        : base(avatar, ActionCode.Sprinting)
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
