/*
 * Snowball sliding action: the shared snowball update plus ground movement on every frame.
 */
using UnityEngine;

public class ActSnowballSliding : ActSnowball
{
    private const float SLIDING_FADE_OUT_TIME = 10.0f;

    private SoundChannel soundChannelSliding;
    public ActSnowballSliding(Avatar avatar) : base(avatar, ActionCode.SnowballSliding)
    {
    }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);
        if (avatar.IsPlayer)
        {
            // For the player, a held sliding channel fades over ten seconds on entry and the
            // reference is dropped when the fade ends; leaving fades it over half a second.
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
    }
}
