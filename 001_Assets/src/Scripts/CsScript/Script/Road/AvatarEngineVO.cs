using System;
using UnityEngine;

//引擎的一档：速度低于上限时按加速度提速（AvatarPhysics.UpdateSpeed 逐档累加）
[Serializable]
public class AvatarEngineVO
{
	public float speedMax = 0;		//该档速度上限
	public float speedAcc = 0;		//该档加速度
}
