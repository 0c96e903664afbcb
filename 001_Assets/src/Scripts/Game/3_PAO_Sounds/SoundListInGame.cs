/*
 * Registers the sounds used during a level with the base SoundList: background music chosen by the
 * current level's sky index, then warning, pickup, avatar, weapon and UI sounds, each under a
 * SndIdInGame id. Every entry goes through the local AddSound wrapper, which casts the id to int
 * and fixes the remaining AddSoundProp arguments. As a result, entries differ only in asset name,
 * priority, loop flag and category.
 */
using UnityEngine;

public class SoundListInGame : SoundList {
    
    /// <summary>
    /// AddGameBg dereferences LevelMgr.instance.currLevelVO, so a current level must be set before
    /// this list is initialised.
    /// </summary>
    protected override void InitSoundList() {
		print("SoundListInGame");

        AddGameBg();
		// Warnings, movement sounds and the guide line pass loop true; one-shot effects such as
		// pickups, impacts and weapon hits pass false.
		AddSound(SndIdInGame.SND_LEVEL_WARNING_ENERGY,			"关卡_能量_警告",		1, 	true, SndType.FX);
		AddSound(SndIdInGame.SND_LEVEL_WARNING_TIME,			"关卡_时间_警告",		1, 	true, SndType.FX);

		AddSound(SndIdInGame.SND_PICKUP_COIN,					"物品_金币",			1, 	false, SndType.FX);
		AddSound(SndIdInGame.SND_PICKUP_FRUIT,					"物品_水果",			1, 	false, SndType.FX);
		AddSound(SndIdInGame.SND_PICKUP_ENERGY,					"物品_能量",			1, 	false, SndType.FX);
		AddSound(SndIdInGame.SND_PICKUP_MAGNET,					"物品_磁铁",			1, 	false, SndType.FX);

		AddSound(SndIdInGame.SND_AVATAR_SNOWBOARD_SLIDE,		"滑行",					1, 		true, SndType.FX);
		AddSound(SndIdInGame.SND_AVATAR_SPRINT,					"加速",					1, 		true, SndType.FX);
		AddSound(SndIdInGame.SND_AVATAR_WALL,					"擦边",					1, 		true, SndType.FX);
		AddSound(SndIdInGame.SND_AVATAR_JETPACK_MOTOR,			"飞翔",					1, 		true, SndType.FX);	
		AddSound(SndIdInGame.SND_AVATAR_FALL,					"男孩_摔倒",			1, 	false, SndType.FX);
		// The four penguin entries pass priority -1 instead of the 1 that every other entry uses;
		// AddSoundProp decides what that value means.
		AddSound(SndIdInGame.SND_AVATAR_PENGUIN_FOLLOW,			"企鹅_跟随",			-1, 	false, SndType.FX);
        AddSound(SndIdInGame.SND_AVATAR_PENGUIN_STAND_1,        "企鹅_站立_1",          -1,     false, SndType.FX);
        AddSound(SndIdInGame.SND_AVATAR_PENGUIN_STAND_2,        "企鹅_站立_2",          -1,     false, SndType.FX);
        AddSound(SndIdInGame.SND_AVATAR_PENGUIN_DEATH,			"企鹅_死亡",			-1,		false, SndType.FX);
		AddSound(SndIdInGame.SND_AVATAR_IMPACT_01,				"撞击_1",				1, 	false, SndType.FX);
		AddSound(SndIdInGame.SND_AVATAR_IMPACT_02,				"撞击_2",				1, 	false, SndType.FX);
		AddSound(SndIdInGame.SND_AVATAR_SLAM_WALL,				"撞墙",					1, 	false, SndType.FX);
		AddSound(SndIdInGame.SND_AVATAR_ICE_DESTRUCT,			"碎裂",					1, 	false, SndType.FX);

		AddSound(SndIdInGame.SND_GAME_FINISH_WIN,				"结束_胜利",			1,	false, SndType.FX);
		AddSound(SndIdInGame.SND_GAME_FINISH_FAIL,				"结束_失败",			1,	false, SndType.FX);
		AddSound(SndIdInGame.SND_AVATAR_GROUND_STOMP,			"砸落",					1, 	false, SndType.FX);

        //路线引导
        AddSound(SndIdInGame.SND_LEVEL_GUIDE,					"引导线",				1,	    true,  SndType.FX);

        //武器
        AddSound(SndIdInGame.SND_WEAPON_WAVE_PULL_OUT,			"拔武器",				1, 	false, SndType.FX);
        AddSound(SndIdInGame.SND_WEAPON_WAVE_HIT,				"打击",					1, 	false, SndType.FX);
        AddSound(SndIdInGame.SND_WEAPON_WAVE_SWINGAWAY,     	"打倒",					1, 	false, SndType.FX);
		AddSound(SndIdInGame.SND_WEAPON_WAVE_KNOCKSMASHAWAY, 	"打飞",					1, 	false, SndType.FX);
        AddSound(SndIdInGame.SND_WEAPON_CAPTAIN,				"熊_队长_1",			1, 	false, SndType.FX);
        AddSound(SndIdInGame.SND_WEAPON_CLASSIC,				"熊_普通_1",			1, 	false, SndType.FX);
        AddSound(SndIdInGame.SND_WEAPON_SPARTAN,				"熊_斯巴达_1",			1, 	false, SndType.FX);
        AddSound(SndIdInGame.SND_WEAPON_THIEF,					"熊_小偷_1",			1, 	false, SndType.FX);
        AddSound(SndIdInGame.SND_WEAPON_WAVE,					"熊_夏威夷_1",			1, 	false, SndType.FX);

        AddSound(SndIdInGame.SND_LEVELUP,						"升级",					1, 	false, SndType.FX);

		// Clicks, countdown ticks and the overlap sound are filed under SndType.UI instead of FX.
		AddSound(SndIdInGame.SND_CLICK_NORMAL,					"点击_普通",			1, 		false, SndType.UI);
		AddSound(SndIdInGame.SND_CLICK_DIFFUSE,					"点击_特殊",			1, 		false, SndType.UI);
		AddSound(SndIdInGame.SND_CLICK_BACK,					"点击_返回",			1, 		false, SndType.UI);
		AddSound(SndIdInGame.SND_CLICK_BUY,						"点击_购买",			1, 		false, SndType.UI);
		AddSound(SndIdInGame.SND_COUNTDOWN_0,					"倒计时_0",				1, 		false, SndType.UI);
		AddSound(SndIdInGame.SND_COUNTDOWN_1,					"倒计时_1",				1, 		false, SndType.UI);
		AddSound(SndIdInGame.SND_COUNTDOWN_2,					"倒计时_2",				1, 		false, SndType.UI);
		AddSound(SndIdInGame.SND_COUNTDOWN_3,					"倒计时_3",				1, 		false, SndType.UI);
		AddSound(SndIdInGame.SND_CLICK_OVERLAP,					"掠过",					1, 		false, SndType.UI);        
    }

    /// <summary>
    /// Picks one of three music asset names by skyInd: 0 gives the first name and 2 the third; any
    /// other index throws IndexOutOfRangeException.
    /// </summary>
    private void AddGameBg() {
        string[] arr = { "雪地", "城镇", "沙漠" };
        int index = LevelMgr.instance.currLevelVO.skyInd;
        AddSound(SndIdInGame.SND_GAME_BG,						arr[index],				1,	    true,  SndType.MUSIC);
    }

	/// <summary>
	/// Every in-game entry gets the same four trailing constants, so editing them here changes all
	/// sounds in this list at once.
	/// </summary>
	private void AddSound(SndIdInGame sndId, string name, int priority, bool loop, SndType type) {
		AddSoundProp((int)sndId, name, priority, loop, type, 100, 0f, 5f, 100f);
	}
}
