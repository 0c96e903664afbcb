/// <summary>
/// 计费点: 价格配置中用现金购买的一项
/// </summary>
public class chargeConfig
{
    public int id;
    public float money;
    public int count = 1;
    public string desc = "";
}

/// <summary>
/// 最近一次计费的内容
/// </summary>
public class ChargeItemContent
{
    public int chargeId;
    public float money;
    public bool success;
}
