/*
 * Serializable pair of a distance and a ghost speed multiplier.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadGhostSpeedVO
{
    public float distance = 0;		//虚影开始超越的距离
	public float speedMul = 1;		//虚影速度倍率
}
