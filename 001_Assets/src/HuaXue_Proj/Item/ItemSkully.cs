/*
 * Coin pickup that credits the player one skully and, outside the tutorial, adds to the gold count
 * and combo. The pickup sound plays at most once per 0.1 s, and its pitch climbs while pickups
 * come quickly.
 */
using UnityEngine;
using Astra.App;

public class ItemSkully : ItemPickup
{
	private const float		PICKUP_SOUND_MIN_PITCH = 0.75f;
	private const float		PICKUP_SOUND_MAX_PITCH = 1.25f;
	private const float		PICKUP_SOUND_PITCH_INCREASE = 0.05f;
	private const float		PICKUP_SOUND_MAX_DELAY = 1;

	private static float	lastSkullyPickupTime = 0;

    //音效播放时间间隔控制
    private static float soundGapTime = 0.1f;
    private static float soundTimeCurr = 0f;

	protected override void OnPickedUp(Avatar avatar)
	{
		if (avatar.IsPlayer)
		{
			OnSkullyPickedUpByPlayer(avatar, GetSpawnLocation());
            if (!TrackManager.Instance.TutorialActive)
            {
                LevelMgr.instance.starFlags.goldCount++;
                LevelMgr.instance.comboFlags.AddGold();
            }
		}
	}
	
	public static void OnSkullyPickedUpByPlayer(Avatar avatar, PickupLocationType pickupLocation)
	{
		if (soundTimeCurr + soundGapTime < Time.time)
		{
			soundTimeCurr = Time.time;
			PlaySkullySound();
		}

		// Credited even when the throttle silences the sound.
		avatar.AddSkullies(1, pickupLocation);
	}
	
	public static void PlaySkullySound()
	{
        SoundChannel sc= SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.INGAME_PickupCoin);
        // Without a channel, the pitch and its timing stay unchanged.
        if (sc != null)
        {
            // More than 1 s of real time since the last sound resets the pitch to 0.75; otherwise
            // it rises by 0.05, e.g. 0.75, 0.80, 0.85, up to 1.25.
            if (Time.realtimeSinceStartup > lastSkullyPickupTime + PICKUP_SOUND_MAX_DELAY)
                skullyPickupPitch = PICKUP_SOUND_MIN_PITCH;
            else
            {
                skullyPickupPitch += PICKUP_SOUND_PITCH_INCREASE;
                skullyPickupPitch = Mathf.Clamp(skullyPickupPitch, PICKUP_SOUND_MIN_PITCH, PICKUP_SOUND_MAX_PITCH);
            }

            lastSkullyPickupTime = Time.realtimeSinceStartup;
            sc.Pitch = skullyPickupPitch;
        }
	}
	
	static	float	skullyPickupPitch = 1.0f;
}
