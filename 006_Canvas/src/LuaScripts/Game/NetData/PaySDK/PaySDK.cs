/// <summary>
/// Payment SDK choices with None as 0; later members count up from 1.
/// </summary>
public enum SDKType
{
    None = 0,
    Qihoo = 1,
    Baidu,
    WanDouJia,
    QQ,
    PPS,
}

public enum PayLabelType
{
    购买物品 = 1, 
    升级物品 = 2,
    一键升级物品 = 3,
    大礼包 = 4,
}
