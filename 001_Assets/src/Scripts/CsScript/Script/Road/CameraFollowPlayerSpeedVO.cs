using System;
using UnityEngine;

/// <summary>
/// 镜头跟随参数 (一种角色状态): 镜头相对角色的位置和角度, 以及过渡到它们的时间. CameraFollowPlayer 使用.
/// </summary>
[Serializable]
public class CameraFollowPlayerSpeedVO
{
    public Vector3 followDelta = new Vector3(0, 3f, -7f);		//镜头相对角色的位置 (x 右, y 上, z 前), 随赛道方向旋转
	public float followDeltaTime = 0.3f;						//位置过渡时间
	public Vector3 followRotate = new Vector3(12f, 0, 0);		//镜头相对赛道方向的角度 (欧拉角)
	public float followRotateTime = 0.3f;						//角度过渡时间

	public CameraFollowPlayerSpeedVO()
	{
	}

	public CameraFollowPlayerSpeedVO(Vector3 followDeltaVal, float followDeltaTimeVal, Vector3 followRotateVal, float followRotateTimeVal)
	{
		followDelta = followDeltaVal;
		followDeltaTime = followDeltaTimeVal;
		followRotate = followRotateVal;
		followRotateTime = followRotateTimeVal;
	}
}
