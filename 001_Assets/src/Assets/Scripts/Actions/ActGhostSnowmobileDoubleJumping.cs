/*
 * Airborne snowmobile state that runs the base update, then tilts the vehicle's pitch toward its
 * travel direction.
 */
using UnityEngine;

public class ActGhostSnowmobileDoubleJumping : ActSnowmobile
{
    public ActGhostSnowmobileDoubleJumping(Avatar avatar)
        : base(avatar, ActionCode.SnowballDoubleJumping)
    { }

    public override void Update(float dt)
    {
        base.Update(dt);
        UpdatePitchRotationOnAir(dt);
    }
}
