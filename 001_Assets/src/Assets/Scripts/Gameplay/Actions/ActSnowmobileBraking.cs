/*
 * Snowmobile braking: braking time is zeroed on entry and exit and grows each frame, and after the
 * shared snowmobile update the avatar moves with braking physics and rolls on the floor.
 */
using UnityEngine;

public class ActSnowmobileBraking : ActSnowmobile
{
    public ActSnowmobileBraking(Avatar avatar) : base(avatar, ActionCode.SnowmobileBraking)
    {

    }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);

        // GetIn gets no frame time, so the first roll step uses Time.deltaTime.
        UpdateRollRotationOnFloor(Time.deltaTime);

        // Direction is 0 here, whereas slaloming sets 1 or -1.
        flags.brakingTime = 0f;
        flags.brakingDirection = 0f;
    }

    public override void GetOut()
    {
        flags.brakingTime = 0f;
        base.GetOut();
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        flags.brakingTime += dt;
        physics.MoveAvatarBraking(dt);

        UpdateRollRotationOnFloor(dt);
    }
}
