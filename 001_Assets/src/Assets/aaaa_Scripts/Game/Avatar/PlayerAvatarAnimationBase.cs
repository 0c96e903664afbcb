/*
 * Each call runs the base update, then, only while the animator exists and is enabled, reads the
 * avatar's current state, engine speed, floor contact and versus state and writes them as animator
 * parameters; without an animator nothing is set.
 */
using UnityEngine;

/// <summary>
/// 玩家身体（playerBodyController）的动画参数：每帧根据状态和速度设置滑行/冲刺/空中/撞墙/刹车和转向
/// </summary>
public class PlayerAvatarAnimationBase : AvatarAnimation
{
    //转向时身体的最大倾斜角度（与主菜单 MainMenuPlayerMove 的 trackRotation 同一个参数）
    public const float TRACK_ROTATION_MAX = 15f;

    public override void UpdateAnimation()
    {
        base.UpdateAnimation();

        if (!avatarAnimator || !avatarAnimator.enabled)
            return;

        ActionCode state = avatar.avatarStateMachine.GetCurrentState();
        AvatarAttributes attributes = avatar.attributes;
        float speed = avatar.physics.GetEngineSpeed();

        //低于 animSlidingMustSpeedMax 时强制使用滑行动画
        bool sprint = state == ActionCode.Sprinting && speed > attributes.animSlidingMustSpeedMax;

        //动画速度：在滑行或冲刺的速度区间内映射到 0..1
        float speedRate = sprint
            ? Mathf.InverseLerp(attributes.animSprintSpeedMin, attributes.animSprintSpeedMax, speed)
            : Mathf.InverseLerp(attributes.animSlidingSpeedMin, attributes.animSlidingSpeedMax, speed);

        // speedRate uses the range of the clip that plays. For example, with a sprint range of
        // 10..30, a speed of 20 gives 0.5. Mathf.InverseLerp clamps, so a speed outside the range
        // gives 0 or 1.
        avatarAnimator.SetBool("sprint", sprint);
        avatarAnimator.SetFloat("speed", speedRate);
        avatarAnimator.SetBool("onAir", !avatar.physics.IsOnFloor());
        avatarAnimator.SetBool("hitWall", state == ActionCode.HitWall);
        avatarAnimator.SetBool("brake", avatar.flags.versusState == VersusState.end);
        avatarAnimator.SetFloat("trackRotation", avatar.avatarInput.HorizontalRotation * TRACK_ROTATION_MAX);
    }
}
