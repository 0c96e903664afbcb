/*
 * Names the ServerData integer parameters that DataItemCenter reads, together with the default
 * passed with each lookup.
 */
using UnityEngine;

public class ServerDataKey
{
    // 充值界面显示的折扣
    public const string selectViewDiscount = "selectViewDiscount";
    public const int selectViewDiscountDef = 1;

    // 显示的价钱
    public const string priceShow = "priceShow";
    public const int priceShowDef = 1;

    // 滑雪服自动选择
    public const string autoSelectTab = "autoSelectTab";
    public const string autoSelectPlayer = "autoSelectPlayer";
    /// <summary>
    /// One default, 70, serves both autoSelectTab and autoSelectPlayer.
    /// </summary>
    public const int autoSelectDef = 70;

    // 选择关卡界面开启
    public const string pushLevelStart = "pushLevelStart";
    // 结算界面开启后 失败
    public const string pushEndLose = "pushEndLose";
    // 结算界面开启后 1星
    public const string pushEndStar1 = "pushEndStar1";
    // 结算界面开启后  3星
    public const string pushEndStar3 = "pushEndStar3";
    /// <summary>
    /// A default of 1 means on, since GetPushOpend treats exactly 1 as open.
    /// </summary>
    public const int pushDef = 1;

    // 滑板武器选择界面弹出时 选择的是什么武器
    public const string trialWeaponId = "trialWeaponId";
    /// <summary>
    /// Equals DataItemID.weapon_BangQiuGun_1.
    /// </summary>
    public const int trialWeaponIdDef = 1100;
    public const string trialWeaponTime = "trialWeaponTime";
    public const int trialWeaponTimeDef = 12;
}
