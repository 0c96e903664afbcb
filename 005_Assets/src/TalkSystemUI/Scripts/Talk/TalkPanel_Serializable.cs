/*
 * These are serializable holders, so Unity's inspector can edit animation curves and position
 * arrays.
 */
using UnityEngine;

//动画曲线
[System.Serializable]
public class TalkPanelAnimationCurveVO
{
    public AnimationCurve animationCurve;
}

[System.Serializable]
public class TalkPanelAttVO
{
    public Vector3[] pos;
}
