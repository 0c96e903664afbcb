/*
 * Snowmobile sliding state that sets the floor roll and bobbing once on entry with Time.deltaTime,
 * then again after each base update.
 */
using UnityEngine;

public class ActGhostSnowmobileSliding : ActSnowmobile
{
    public ActGhostSnowmobileSliding(Avatar avatar)
        : base(avatar, ActionCode.SnowballSliding)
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
