/*
 * Fruit variant of the repeatable pickup: each player hit bumps the matching fruit counter and the
 * combo, shows a count of one, and plays a pickup sound at most once per 0.1 s across all
 * instances.
 */
using UnityEngine;

public class ItemRepeatCollect : ItemRepeat
{
	//音效播放时间间隔控制
	private static float soundGapTime = 0.1f;
	private static float soundTimeCurr = 0f;
	protected override void OnHitPlayer(Avatar avatar)
    {
        //收集果子
        switch (repeatType)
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
        // This second call in the same hit finds Time.time unchanged, so the throttle keeps it
        // silent.
        PlaySound();
    }
    protected override void PlaySound()
	{
		if (soundTimeCurr + soundGapTime < Time.time)
		{
			soundTimeCurr = Time.time;
			SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.INGAME_Pickup);
		}
	}
	protected override void SetViewMovie()
	{
		SetViewMovie(1);
	}
}
