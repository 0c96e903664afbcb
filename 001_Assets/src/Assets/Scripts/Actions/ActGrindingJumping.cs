/*
 * Rail jump that reuses ActJumping and spins the avatar model. Each frame it turns the model's
 * transform about the up axis, starting from its default rotation, by an angle that grows with air
 * time; GetOut restores the default rotation.
 */
using UnityEngine;


public class ActGrindingJumping : ActJumping
{
    private const float ROTATION_TIME = 0.75f;

    private Transform avatarTransform;
    private SoundChannel soundChannelJump;

    public ActGrindingJumping(Avatar avatar)
        : base(avatar, ActionCode.GrindingJumping)
    { }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);
        avatarTransform = avatar.avatarGameObject.transform;
    }

    void OnRailJumpFadeOut()
    {
        soundChannelJump = null;
    }

    public override void GetOut()
    {
        base.GetOut();
        avatarTransform.localRotation = avatar.avatarGameObjectDefaultRotation;
        avatarTransform = null;

        if (soundChannelJump != null)
            soundChannelJump.FadeOut(0.25f);
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        // Air time divided by 0.75 s, clamped to 0..1 and multiplied by 720: at 0.375 s the model
        // has turned 360°, and from 0.75 s on it holds at two full turns.
        float angle = Mathf.Clamp(flags.airTime / ROTATION_TIME, 0, 1) * 720;
        avatarTransform.localRotation = Quaternion.AngleAxis(angle, Vector3.up) * avatar.avatarGameObjectDefaultRotation;
    }
}
