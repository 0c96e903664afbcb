/*
 * Registers the menu scene's sounds with the base SoundList: looping menu music first, then the
 * opening sound, two variants for each weapon character, level-up, two respawn sounds and UI
 * clicks.
 */
using UnityEngine;

public class SoundListMenu : SoundList {
    
    protected override void InitSoundList() {
		print("SoundListMenu");
		// The music is registered under the raw id 0 through AddSoundProp directly, rather than
		// through a SndIdMenu member and the wrapper.
		AddSoundProp(0, "菜单", 1, 	 true, SndType.MUSIC, 100, 0f, 5f, 100f);

		AddSound(SndIdMenu.SND_GAME_OPEN,				    "开场",				 1,	 false, SndType.FX);

		AddSound(SndIdMenu.SND_WEAPON_CAPTAIN_1,			"熊_队长_1",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_CAPTAIN_2,			"熊_队长_2",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_CLASSIC_1,			"熊_普通_1",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_CLASSIC_2,			"熊_普通_2",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_SPARTAN_1,			"熊_斯巴达_1",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_SPARTAN_2,			"熊_斯巴达_2",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_THIEF_1,				"熊_小偷_1",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_THIEF_2,				"熊_小偷_2",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_WAVE_1,				"熊_夏威夷_1",		1, false, SndType.FX);
		AddSound(SndIdMenu.SND_WEAPON_WAVE_2,				"熊_夏威夷_2",		1, false, SndType.FX);

		AddSound(SndIdMenu.SND_LEVELUP,						"升级",				1, false, SndType.FX);

		AddSound(SndIdMenu.SND_RESPAWN_1,					"砸落",				1, 	 false, SndType.FX);
		AddSound(SndIdMenu.SND_RESPAWN_2,					"砸落_2",			1, 	 false, SndType.FX);

		// Click sounds use SndType.UI; every other menu effect is FX.
		AddSound(SndIdMenu.SND_CLICK_NORMAL,				"点击_普通",		1, 	 false, SndType.UI);
		AddSound(SndIdMenu.SND_CLICK_DIFFUSE,				"点击_特殊",		1, 	 false, SndType.UI);
		AddSound(SndIdMenu.SND_CLICK_BACK,					"点击_返回",		1, 	 false, SndType.UI);
		AddSound(SndIdMenu.SND_CLICK_BUY,					"点击_购买",		1, 	 false, SndType.UI);
		AddSound(SndIdMenu.SND_CLICK_OVERLAP,				"掠过",				1, 	 false, SndType.UI);

    }
	
	/// <summary>
	/// Casts the menu id to int and applies the same four trailing constants as the in-game list's
	/// wrapper.
	/// </summary>
	private void AddSound(SndIdMenu sndId, string name, int priority, bool loop, SndType type) {
		AddSoundProp((int)sndId, name, priority, loop, type, 100, 0f, 5f, 100f);
	}
}
