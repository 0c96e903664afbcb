/// <summary>
/// 游戏与界面之间的接口
/// </summary>
public static class PortMgr
{
    /// <summary>
    /// Each port stays null until an implementation is assigned to it.
    /// </summary>
    public static IPortGame portGame;
    public static IPortSound portSound;
    public static IPortUI portUI;
}
