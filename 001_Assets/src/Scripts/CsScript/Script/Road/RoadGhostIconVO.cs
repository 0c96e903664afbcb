/*
 * Serializable sprites for a ghost's on-screen icon in its wait, allow-hit and rank states, plus
 * distance and scale bounds for the progress mask.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadGhostIconVO
{
    public UnityEngine.Sprite allowHitSprite;		//刚从游戏开始之直线，完成超越时候图标
	public UnityEngine.Sprite waitSprite;			//刚从游戏开始之直线，完成超越时候图标
	public UnityEngine.Sprite[] rankSpiteList;		//等于0时候图标
	public float distanceMin = 4;					//进度遮罩显示最小距离
	public float distanceMax = 100;					//进度遮罩显示最大距离
	public float scaleMin = 1;						//进度遮罩长度小百分比
	public float scaleMax = 4;						//进度遮罩长度大百分比
}
