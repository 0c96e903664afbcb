using UnityEngine;

[System.Serializable]
public class GameViewSpeedupActiveVO
{
    [HowinInspector(label = "加速效果对象")]
    public GameObject obj;

    [HowinInspector(label = "可见的加速类型")]
    public SpeedUpType[] typeList;
}
