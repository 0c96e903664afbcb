/*
 * Sprint action. Entry plays the spring pickup sound for spring or dash boosts and zeroes the
 * sprint distances. Each frame burns nitro, adds to the sprint timer and moves on the floor.
 * Leaving reports the sprint distance for the player, stops the sound and zeroes the distances.
 */
using UnityEngine;

public class ActSpriting : IAction
{
    private const float ACCELERATE_SOUND_DURATION = 0.3f;
    private const float SPRINTING_FADE_OUT_TIME = 10.0f;

    public ActSpriting(Avatar avatar) : base(avatar, ActionCode.Sprinting)
    {
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        if (avatar.IsPlayer)
        {
            // Only these three boost types give the pickup sound; any other boost type sprints
            // without it.
            if (avatar.flags.speedUpType == SpeedUpType.SPRING || avatar.flags.speedUpType == SpeedUpType.DASH || avatar.flags.speedUpType == SpeedUpType.COMBO_DASH)
            {
                SoundManager.Instance.PlayFx(SndIdInGame.SOUND_IDINGAME_PICKUP_SPRING);
            }
        }

        flags.sprintingDistance = 0f;
        flags.sprintingDistancePartial = 0f;
    }

    public override void GetOut()
    {
        // The distance event goes out before the distances are zeroed below.
        if (avatar.IsPlayer)
        {
            ((PlayerAvatar)avatar).DispatchSprintingDistanceEvent();

            if (SoundManager.Instance.IsPlayingFx(SndIdInGame.SOUND_IDINGAME_PICKUP_SPRING))
            {
                SoundManager.Instance.StopFx(SndIdInGame.SOUND_IDINGAME_PICKUP_SPRING);
            }
        }

        flags.sprintingDistance = 0f;
        flags.sprintingDistancePartial = 0f;
    }

    public override void Update(float dt)
    {
        // Fuel drops by dt times the consumption rate and is clamped at 0, e.g. 0.5 left, rate 10
        // and dt 0.1 give -0.5, which is stored as 0.
        if (flags.nitroFuel > 0f)
        {
            flags.nitroFuel -= dt * attributes.NitroFuelConsumptionRate;

            if (flags.nitroFuel < 0f)
                flags.nitroFuel = 0f;
        }

        // The timer is not reset in this action, and it grows by Time.deltaTime rather than by dt.
        flags.sprintingTimer += Time.deltaTime;

        physics.MoveAvatarOnFloor(dt);
    }
}
