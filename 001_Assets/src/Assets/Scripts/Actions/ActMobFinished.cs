/*
 * Finish state. For player input it turns off movement input on entry. It then keeps moving the
 * avatar with physics, on the floor or in the air, but only while the avatar is within 150 units
 * of the follow camera.
 */
using UnityEngine;

public class ActMobFinished : IAction
{
    const float MAX_CAMERA_DISTANCE = 150.0f;

    public ActMobFinished(Avatar avatar)
        : base(avatar, ActionCode.MobFinished)
    {
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        if (avatar.avatarInput is PlayerAvatarInput)
            ((PlayerAvatarInput)avatar.avatarInput).ignoreMovementInput = true;
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
        if ((CameraFollowPlayer.Instance.transform.position - avatar.trans.position).magnitude < MAX_CAMERA_DISTANCE)
        {
            if (physics.IsOnFloor())
                physics.MoveAvatarOnFloor(dt);
            else
                physics.MoveAvatarOnAir(dt);
        }
    }
}
