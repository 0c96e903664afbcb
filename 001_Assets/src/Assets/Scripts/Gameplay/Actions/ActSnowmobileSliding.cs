/*
 * Snowmobile sliding action: after the shared snowmobile update, it moves the avatar on the floor
 * and rolls it on every frame.
 */
using UnityEngine;

public class ActSnowmobileSliding : ActSnowmobile
{
    private const float SLIDING_FADE_OUT_TIME = 10.0f;

    private SoundChannel soundChannelSliding;
    public ActSnowmobileSliding(Avatar avatar) : base(avatar, ActionCode.SnowmobileSliding)
    {
    }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);

        // The roll on entry uses Time.deltaTime because GetIn gets no frame time.
        UpdateRollRotationOnFloor(Time.deltaTime);
        if (avatar.IsPlayer)
        {
            // For the player, a held sliding channel fades over ten seconds and the reference is
            // dropped when the fade ends; leaving fades it over half a second.
            if (soundChannelSliding != null)
                soundChannelSliding.FadeOut(SLIDING_FADE_OUT_TIME, OnSlidingFadeOutComplete);
        }
    }

    private void OnSlidingFadeOutComplete()
    {
        soundChannelSliding = null;
    }

    public override void GetOut()
    {
        base.GetOut();

        if (soundChannelSliding != null)
            soundChannelSliding.FadeOut(0.5f);
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        physics.MoveAvatarOnFloor(dt);

        UpdateRollRotationOnFloor(dt);
    }
}
