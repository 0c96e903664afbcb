/*
 * Braking state for ghost avatars that reports the Braking code and leaves entry, exit and update
 * empty, so it moves nothing.
 */
using UnityEngine;
public class ActGhostBraking : IAction
{
    public ActGhostBraking(Avatar avatar)
        : base(avatar, ActionCode.Braking)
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
