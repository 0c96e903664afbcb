/*
 * Sliding state for ghost avatars that reports the None code and does nothing on entry, exit or
 * update.
 */
using UnityEngine;
public class ActGhostSliding : IAction
{
    public ActGhostSliding(Avatar avatar)
        : base(avatar, ActionCode.None)
    {
    }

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
