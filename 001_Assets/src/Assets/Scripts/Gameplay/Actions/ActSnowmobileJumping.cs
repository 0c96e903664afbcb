/*
 * Snowmobile jump: after the shared snowmobile update, each frame applies air movement and pitch
 * rotation.
 */
using UnityEngine;

public class ActSnowmobileJumping : ActSnowmobile
{
    public ActSnowmobileJumping(Avatar avatar) : base(avatar, ActionCode.SnowmobileJumping)
    {
    }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        physics.MoveAvatarOnAir(dt);

        UpdatePitchRotationOnAir(dt);
    }
}
