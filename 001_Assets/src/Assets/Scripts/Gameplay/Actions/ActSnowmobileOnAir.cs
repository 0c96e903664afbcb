/*
 * Snowmobile airborne action: shared update, then air movement and pitch, every frame.
 */
using UnityEngine;

public class ActSnowmobileOnAir : ActSnowmobile
{
    public ActSnowmobileOnAir(Avatar avatar) : base(avatar, ActionCode.SnowmobileOnAir)
    {
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        physics.MoveAvatarOnAir(dt);

        UpdatePitchRotationOnAir(dt);
    }
}
