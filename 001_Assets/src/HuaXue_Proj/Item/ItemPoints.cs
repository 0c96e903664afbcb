/*
 * Point pickup for the player that plays a pickup sound at most once per 0.1 s across every
 * caller, spawners included. It also bumps the fruit counter and combo matching pointType; other
 * avatars get nothing.
 */
using UnityEngine;

public class ItemPoints : ItemPickup
{
	public int		points = 100;
	public ItemRepeatType pointType = ItemRepeatType.normal;

    //音效播放时间间隔控制
    private static float soundGapTime = 0.1f;
    /// <summary>
    /// Static, so the throttle spans all instances.
    /// </summary>
    private static float soundTimeCurr = 0f;

    // ----------------------------------------------
	// Callbacks
	// ----------------------------------------------

	protected override void OnPickedUp(Avatar avatar)
	{
		// Test if this is the player
		if (avatar.IsPlayer)
        {
            OnPointsPickedUpByPlayer(points);

            //收集果子
            switch (pointType)
            {
                case ItemRepeatType.banana:
                    LevelMgr.instance.starFlags.bananaCount++;
                    LevelMgr.instance.comboFlags.AddFruit();
                    break;
                case ItemRepeatType.app:
                    LevelMgr.instance.starFlags.pineappleCount++;
                    LevelMgr.instance.comboFlags.AddFruit();
                    break;
                case ItemRepeatType.peach:
                    LevelMgr.instance.starFlags.strawberryCount++;
                    LevelMgr.instance.comboFlags.AddFruit();
                    break;
            }
        }
	}

	// ----------------------------------------------
	// Internal Section
	// ----------------------------------------------

	public static void OnPointsPickedUpByPlayer(int points)
	{
		// E.g. with the last sound at 5.00 s, a call at 5.05 s stays silent and one at 5.11 s
		// plays.
		if (soundTimeCurr + soundGapTime < Time.time)
		{
			soundTimeCurr = Time.time;
			SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.INGAME_Pickup);
		}
	}
}
