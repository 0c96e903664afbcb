/// <summary>
/// 界面一方的接口 (PortUI)
/// </summary>
public interface IPortUI
{
    /// <summary>
    /// 物品是否正在试用
    /// </summary>
    bool CheckItemIsOnTry(int itemId);
}
