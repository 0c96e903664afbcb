using UnityEngine;

/// <summary>
/// 游戏设置(选人)数据
/// </summary>
public class DataGameConfigVO
{
    /// <summary>
    /// Starts at 0; nothing in this class assigns another value.
    /// </summary>
    public int selectNoBuyPlayer = 0;   //上次选择人物

}
