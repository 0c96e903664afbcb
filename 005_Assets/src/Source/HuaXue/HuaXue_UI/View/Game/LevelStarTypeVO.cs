using UnityEngine;

/// <summary>
/// 关卡星星要求里用图标显示的类型 (收集的水果): spriteStarType[i] 显示 spriteTypeName[i] 这张图.
/// 关卡详情 / 结算界面的任务图标和游戏界面收集栏的图标都从这里取 (图名与 GameView.SetCollect 的收集物图一致);
/// 不在表里的类型 (时间、名次、路程……) 显示文字任务.
/// </summary>
public class LevelStarTypeVO
{
    private static LevelStarTypeVO _instance;
    public static LevelStarTypeVO instance
    {
        get
        {
            if (_instance == null) _instance = new LevelStarTypeVO();
            return _instance;
        }
    }

    /// <summary>
    /// 用图标显示的星星要求类型
    /// </summary>
    public LevelStarType[] spriteStarType = new LevelStarType[]
    {
        LevelStarType.Banana,
        LevelStarType.Pineapple,
        LevelStarType.Strawberry,
        LevelStarType.STRAWBERRY_GOLD,
    };

    /// <summary>
    /// 对应的图标名
    /// </summary>
    public string[] spriteTypeName = new string[]
    {
        "banana",
        "pineapple",
        "strawberry",
        "strawberry",
    };
}
