//购买类型
public enum PayReason
{
	Buy = 1,//购买物品
    /// <summary>
    /// Values continue from Buy, giving 2 to 5.
    /// </summary>
    Unlock_Level,//解锁关卡
    Upgrade_Weapon,//购买武器
    Upgrade_Role,//购买人物
    OpenBigWheel,//大转盘
}
