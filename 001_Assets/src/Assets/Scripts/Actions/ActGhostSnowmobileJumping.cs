/*
 * Airborne snowmobile state that runs the base update, then pitches the vehicle toward its travel
 * direction.
 */
using UnityEngine;

public class ActGhostSnowmobileJumping : ActSnowmobile
{
    public ActGhostSnowmobileJumping(Avatar avatar)
        : base(avatar, ActionCode.SnowballJumping)
    { }

    public override void Update(float dt)
    {
        base.Update(dt);
        UpdatePitchRotationOnAir(dt);
    }
}
