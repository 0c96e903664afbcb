/// <summary>
/// 升级进度条的设置: 进度条按装备的最高等级分成几段, 段与段之间画分隔线 (SelectView.DoShowStick)
/// </summary>
public class UpgradeItemMgr {
    private static UpgradeItemMgr _instance;
    public static UpgradeItemMgr instance {
        get {
            if (_instance == null) _instance = new UpgradeItemMgr();
            return _instance;
        }
    }

    /// <summary>
    /// 段数 = 装备的最高等级 (5 级)
    /// </summary>
    public int separateCount = 5;
}
