/*
 * Snowmobile double jump: after the shared snowmobile update, it moves with air physics and
 * pitches the vehicle on each frame.
 */
using UnityEngine;

public class ActSnowmobileDoubleJumping : ActSnowmobile
{
    public ActSnowmobileDoubleJumping(Avatar avatar) : base(avatar, ActionCode.SnowmobileDoubleJumping)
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
