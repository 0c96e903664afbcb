/*
 * Snowball airborne action: shared snowball update, then air movement, on every frame.
 */
using UnityEngine;

public class ActSnowballOnAir : ActSnowball
{
    public ActSnowballOnAir(Avatar avatar) : base(avatar, ActionCode.SnowballOnAir)
    {
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        physics.MoveAvatarOnAir(dt);
    }
}
