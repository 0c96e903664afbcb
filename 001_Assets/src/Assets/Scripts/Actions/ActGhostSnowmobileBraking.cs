/*
 * Snowmobile braking state that applies the floor roll and bobbing once on entry, using
 * Time.deltaTime, then again after the base update every frame.
 */
using UnityEngine;

public class ActGhostSnowmobileBraking : ActSnowmobile
{
    public ActGhostSnowmobileBraking(Avatar avatar)
        : base(avatar, ActionCode.SnowballBraking)
    { }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);
        UpdateRollRotationOnFloor(Time.deltaTime);
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        UpdateRollRotationOnFloor(dt);
    }
}
