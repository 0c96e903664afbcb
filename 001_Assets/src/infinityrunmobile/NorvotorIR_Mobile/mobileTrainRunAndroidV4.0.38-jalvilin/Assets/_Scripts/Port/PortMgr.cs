/// <summary>
/// 游戏与界面之间的接口
/// </summary>
public static class PortMgr
{
    public static IPortUI portUI;
}
