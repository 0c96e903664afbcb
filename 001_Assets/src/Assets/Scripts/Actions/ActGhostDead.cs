/*
 * Death state for ghost avatars that reports the Dead code and does nothing on entry, exit or
 * update.
 */
using UnityEngine;
public class ActGhostDead : IAction
{
    public ActGhostDead(Avatar avatar)
        : base(avatar, ActionCode.Dead)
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
