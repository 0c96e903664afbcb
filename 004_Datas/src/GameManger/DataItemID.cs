/*
 * Fixed item ids used with ItemManager through DataItemCenter, grouped by kind: currencies and
 * consumables, avatars from 100, snowboards from 960, fragments from 1000, weapons from 1100 and
 * gifts from 2001. DataItemCenter.Init relies on physical, 100 and 960.
 */
using UnityEngine;

public class DataItemID
{
	/// <summary>
	/// 钻石
	/// </summary>
	public const int diamond = 1;
	/// <summary>
	/// 金币
	/// </summary>
	public const int coin = 2;
	/// <summary>
	/// 体力
	/// </summary>
	public const int physical = 240;

    /// <summary>
    /// VIP
    /// </summary>
    public const int vip = 803;
    /// <summary>
    /// 关卡星星数
    /// </summary>
    public const int level_Star = 804;
	/// <summary>
	/// 解锁的最大关卡 进度
	/// </summary>
	public const int level_Max = 1150;
    /// <summary>
    /// 检测抽了几次奖
    /// </summary>
    public const int lucky_Draw = 1160;
    /// <summary>
    /// 汽油-燃料
    /// </summary>
    public const int fuel = 820;
    /// <summary>
    /// oilGreen shares 820 with fuel, so both names refer to the same item.
    /// </summary>
    public const int oilGreen = 820;
    public const int oilBlue = 821;
    public const int oilRed = 822;
    /// <summary>
    /// 时间冻结
    /// </summary>
    public const int time = 808;
    /// <summary>
    /// 时间恢复
    /// </summary>
    public const int time1 = 809;
    /// <summary>
    /// 时间延长
    /// </summary>
    public const int time2 = 810;
    /// <summary>
    /// 加速
    /// </summary>
    public const int speedupItem = 811;
    /// <summary>
    /// 减速
    /// </summary>
    public const int luckyDown = 814;
    /// <summary>
    /// 免费抽卡
    /// </summary>
    public const int freeCard = 815;
    public const int allCard = 1200;
    
	/// <summary>
	/// 滑雪服
	/// </summary>
	public const int avatar_1_JiChu = 100;
	/// <summary>
	/// Avatar ids run from 100 to 104 without gaps.
	/// </summary>
	public const int avatar_2_XiaWieYi = 101;
	public const int avatar_3_DuiZhang = 102;
	public const int avatar_4_SiBaDa = 103;
    public const int avatar_5_XiaoTou = 104;

	/// <summary>
	/// 滑雪板 
	/// </summary>
	public const int snowboard_1 = 960;
	/// <summary>
	/// Snowboard ids run from 960 to 968 without gaps, continuing into the named boards below.
	/// </summary>
	public const int snowboard_2 = 961;
	public const int snowboard_3 = 962;
	public const int snowboard_4 = 963;
	public const int snowboard_5_XiaoTou = 964;

	public const int snowboard_6_XiaWieYi = 965;
	public const int snowboard_7_SiBaDa = 966;
	public const int snowboard_8_DuiZhang = 967;
	public const int snowboard_9_ChaoJi = 968;

	/// <summary>
	/// 碎片
	/// </summary>
	public const int fragment1 = 1000;
	/// <summary>
	/// Fragment ids are consecutive, with fragmentN equal to 999 plus N, so fragment1 is 1000 and
	/// fragment36 is 1035.
	/// </summary>
	public const int fragment2 = 1001;
	public const int fragment3 = 1002;
	public const int fragment4 = 1003;
	public const int fragment5 = 1004;
	public const int fragment6 = 1005;
	public const int fragment7 = 1006;
	public const int fragment8 = 1007;
	public const int fragment9 = 1008;
	public const int fragment10 = 1009;
	public const int fragment11 = 1010;
	public const int fragment12 = 1011;
	public const int fragment13 = 1012;
	public const int fragment14 = 1013;
	public const int fragment15 = 1014;
	public const int fragment16 = 1015;
	public const int fragment17 = 1016;
	public const int fragment18 = 1017;
	public const int fragment19 = 1018;
	public const int fragment20 = 1019;
	public const int fragment21 = 1020;
	public const int fragment22 = 1021;
	public const int fragment23 = 1022;
	public const int fragment24 = 1023;
	public const int fragment25 = 1024;
	public const int fragment26 = 1025;
	public const int fragment27 = 1026;
	public const int fragment28 = 1027;
	public const int fragment29 = 1028;
	public const int fragment30 = 1029;
	public const int fragment31 = 1030;
	public const int fragment32 = 1031;
	public const int fragment33 = 1032;
	public const int fragment34 = 1033;
	public const int fragment35 = 1034;
	public const int fragment36 = 1035;

	/// <summary>
	/// 武器
	/// </summary>
	public const int weapon_BangQiuGun_1 = 1100;
	/// <summary>
	/// Each weapon has two adjacent ids, and the weapons start three apart, so 1102, 1105, 1108 and
	/// 1111 are not named here. weapon_BangQiuGun_1 is also ServerDataKey.trialWeaponIdDef.
	/// </summary>
	public const int weapon_BangQiuGun_2 = 1101;
	
	public const int weapon_ChuiZi_1 = 1103;
	public const int weapon_ChuiZi_2 = 1104;
	
	public const int weapon_LangYaBang_1 = 1106;
	public const int weapon_LangYaBang_2 = 1107;
	
	public const int weapon_PingDiGuo_1 = 1109;
	public const int weapon_PingDiGuo_2 = 1110;
	
	public const int weapon_DunPai_1 = 1112;
	public const int weapon_DunPai_2 = 1113;
	
	/// <summary>
	/// Gift ids run from 2001 to 2007.
	/// </summary>
	public const int oilGift = 2001;
	public const int oilFreeGift = 2002;
	public const int timeGift = 2003;
	public const int timeFreeGift = 2004;
	public const int speedGift = 2005;
	public const int speedFreeGift = 2006;
	public const int littleGift = 2007;

}
