/*
 * Inspector-edited pairing of a speed-up effect object with the speed-up types that show it.
 */
using UnityEngine;

[System.Serializable]
public class GameViewSpeedupActiveVO
{
    [DortanorInspector(label = "加速效果对象")]
    public GameObject obj;

    [DortanorInspector(label = "可见的加速类型")]
    public SpeedUpType[] typeList;
}
