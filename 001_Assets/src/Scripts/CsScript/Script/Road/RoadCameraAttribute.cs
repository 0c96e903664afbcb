/*
 * Serializable pair of inspector-assigned objects marking the camera rail's ends.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadCameraAttribute
{
    public UnityEngine.Object startRail;			//镜头轨道开始
	public UnityEngine.Object endRail;				//镜头轨道结束
}
