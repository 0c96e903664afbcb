/*
 * Wall-hit state for ghost avatars whose only work happens on entry: when physics finds a collider
 * in front near the head, it plays the hit-wall particles at the avatar, facing backward.
 */
using UnityEngine;

public class ActGhostHitWall : IAction
{
    public ActGhostHitWall(Avatar avatar)
        : base(avatar, ActionCode.HitWall)
    { }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        if (physics.IsColliderInFrontNearHead())
        {
            ParticleSystemManager.Instance.PlayHitWall(avatar.transform.position, -avatar.transform.forward, false);
        }
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
    }
}
