/*
 * Serializable trio of indices that choose the road branch, camera config and avatar config.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadVO
{
    public int roadNameInd;			//赛道分支的选择
	public int cameraFollowInd;		//使用镜头参数配置
	public int avatarInd;			//使用角色参数配置
}
