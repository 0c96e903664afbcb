/*
 * Snowball jump: each frame runs the shared snowball update, then air movement; entry and exit
 * only defer to the snowball base.
 */
using UnityEngine;

public class ActSnowballJumping : ActSnowball
{
    public ActSnowballJumping(Avatar avatar) : base(avatar, ActionCode.SnowballJumping)
    {
    }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);
    }

    public override void GetOut()
    {
        base.GetOut();
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        physics.MoveAvatarOnAir(dt);
    }
}
