/*
 * Declares the enums, callback delegates and Inspector-serializable widget groups shared by the UI
 * code: click types for each view, gift, currency, channel and view identifiers, plus small
 * holders for labels and sprites. Several enums pin explicit integer values, so a stored or
 * configured number maps to a member by value rather than by position, and renumbering a member
 * changes what existing numbers mean.
 */
using UnityEngine;
using System;

public enum UIAlign
{
	LEFT, CENTRE, RIGHT
}

public enum ActiveEnterViewClickType
{
	NONE, BACK, INGAME
}

// public delegate void ActiveTryHandle(); (one declaration: TrySystem.cs)

public enum AdvanceButtonType
{
	WATCH, EQUIP, STRENGTHEN, GAME_START, NONE
}

public enum AdvanceTxtType
{
	NONE
}

public enum BigGift
{
	NONE,
	BIG_GIFT_ROLE,
	BIG_GIFT_SNOWBOARD,
	BIG_GIFT_DUI_ZHANG,
	BIG_GIFT_XIA_WEI_YI,
	BIG_GIFT_XIAO_TOU,
	BIG_GIFT_SI_BA_DA,
	BIG_GIFT_FIRST_PAY,
	OIL_GIFT,
	OIL_GIFT_FREE,
	SPEED_GIFT,
	SPEED_GIFT_FREE,
	TIME_GIFT,
	TIME_GIFT_FREE,
	LITTLE_GIFT
}

public enum BigWheelState
{
	Wheelstart, Wheeling, Wheelend, Refreshing
}

public enum ButtonType
{
	默认,
	购买,
	立即领取,
	已满级,
	升级,
	一键满级,
	进阶,
	永久获得,
	享受特权,
	已领取,
	全部领取,
	把握机会
}

// public delegate void CloseTryHandle(); (one declaration: TrySystem.cs)

public enum CurrencyType
{
	/// <summary>
	/// Values are explicit and leave gaps (3 to 9, 21 to 29, 32 to 99), so a new member needs an
	/// unused number; casting an int such as 5 still yields a CurrencyType, but one that matches no
	/// named member.
	/// </summary>
	Coin = 1,
	Diamond = 2,
	ShengDai = 10,
	BuDing = 11,
	SuBing = 12,
	BingBang = 13,
	LiZi = 14,
	Banana = 15,
	Apple = 16,
	YingTao = 17,
	Orange = 18,
	Melon = 19,
	Card = 20,
	star = 30,
	physic = 31,
	RMB = 100,
	Vip = 110,
	NONE = 111
}

public enum EndViewClickType
{
	NONE, VIP_DOUBLE, CLOSE, REPLAY, GO_ON
}

public enum FivestarsDir
{
	Horizontally, Vertically
}

public enum GameViewClickType
{
	None, Pause
}

public enum LevelInfoViewClickType
{
	None, Start, Back
}

public enum LevelItemClickType
{
	NONE, HUA_FEI, LOTTERY, VIP
}

public enum MenuViewClickType
{
	None, Start, Setting
}

public enum PackagePushType
{
	/// <summary>
	/// Numbering starts at 1, so default(PackagePushType), an unassigned field of this type, is 0
	/// and names no member.
	/// </summary>
	star = 1,
	skateBoard = 2,
	role = 3,
	physic = 4,
	energy = 5,
	time = 6
}

public enum PushType
{
	hardPush, testPush, buyPush, physicPush
}

public enum QuDao
{
	默认,
	全正规,
	全是坑,
	移动,
	移动MM,
	联通,
	电信,
	悠悠村
}

public enum RewardKindType
{
	NONE, COIN
}

public enum RoleIconType
{
	/// <summary>
	/// NONE takes -1, so SPRITE is 0 and is the value an unassigned RoleIconType field holds.
	/// </summary>
	NONE = -1,
	SPRITE = 0,
	MODEL = 1
}

/// <summary>
/// The callback receives true when the purchase succeeded and false otherwise.
/// </summary>
public delegate void SDKBuyHandle(bool isSucceed);

public enum SelectViewClickType
{
	None, Back, Energy, Gold, Diamond, InActive, Start
}

public delegate void TalkSystemOnCanleHandle();

public delegate void TalkSystemOnSureHandle();

public enum UpLevelKind
{
	ROLE, SNOWBOARD, PET, OTHER
}

public enum UpgradeType
{
	NONE, UPGRADE, ONE_KEY_UPGRADE
}

public enum ViewID
{
	/// <summary>
	/// The two sentinel members are negative and AD starts at 1, so default(ViewID) is 0, which
	/// matches no member; values also jump from 24 to 30.
	/// </summary>
	UnDefine = -2,
	None = -1,
	AD = 1,
	选人界面 = 2,
	武器界面 = 3,
	宠物界面 = 4,
	坐骑界面 = 5,
	换肤界面 = 6,
	选关界面 = 7,
	关前推送界面 = 8,
	结算推送界面 = 9,
	升级界面 = 10,
	游戏中升级界面 = 11,
	商店界面 = 12,
	十连抽界面 = 13,
	大转盘界面 = 14,
	VIP界面 = 15,
	运行界面 = 16,
	死亡复活界面 = 17,
	提升能力界面 = 18,
	账号升级界面 = 19,
	掉落礼包 = 20,
	大礼包界面 = 21,
	关卡结算界面 = 22,
	翻牌界面 = 23,
	结束重新开始游戏界面 = 24,
	游戏自定义开始 = 30,
	选人界面1_5 = 31,
	关卡详情界面 = 32,
	结算升级 = 33,
	选人界面推送 = 34,
	运行界面推送 = 35
}

/// <summary>
/// Marked Serializable so Unity shows and saves these widget references in the Inspector when the
/// class is used as a field.
/// </summary>
[System.Serializable]
public class DaiBiInfo
{
	public UILabel daibi_num;
	public UISprite daibi_sprite;
}

[System.Serializable]
public class BroadCastPanel
{
	public GameObject BroadCastPanelObj;
	public UILabel showInfo;
}

[System.Serializable]
public class Wheel
{
	public UISprite starsprite;
	public UISprite signsprite;
	public UISprite numsprite;

}
