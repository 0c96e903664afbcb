/*
 * Serializable bundle of camera-follow settings: one CameraFollowPlayerSpeedVO per player state,
 * per ridden mount and per road-slope phase, plus a follow speed cap, a slope tilt cap and
 * hit-shake values. It holds data only and has no methods.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadCameraFollowPlayerVO
{
    /// <summary>
    /// Each field is initialized with its own new object, so no two states start out sharing one
    /// settings object.
    /// </summary>
    public CameraFollowPlayerSpeedVO defaultFollow = new CameraFollowPlayerSpeedVO();			//镜头默认状态
	public CameraFollowPlayerSpeedVO sprintingFollow = new CameraFollowPlayerSpeedVO();			//冲刺状态
	public CameraFollowPlayerSpeedVO sprintingVersusStartFollow = new CameraFollowPlayerSpeedVO();		//起步加速状态
	public CameraFollowPlayerSpeedVO sprintingItemFollow = new CameraFollowPlayerSpeedVO();		//道具加速状态
	public CameraFollowPlayerSpeedVO sprintingSkillFollow = new CameraFollowPlayerSpeedVO();	//技能加速状态
	public CameraFollowPlayerSpeedVO railFollow = new CameraFollowPlayerSpeedVO();				//滑轨状态
	public CameraFollowPlayerSpeedVO brakingFollow = new CameraFollowPlayerSpeedVO();			//刹车状态
	public CameraFollowPlayerSpeedVO versusEndFollow = new CameraFollowPlayerSpeedVO();			//超越赛结束状态
	public CameraFollowPlayerSpeedVO flyFollow = new CameraFollowPlayerSpeedVO();				//起飞状态
	public CameraFollowPlayerSpeedVO jumpFollow = new CameraFollowPlayerSpeedVO();				//跳跃状态
	
	public CameraFollowPlayerSpeedVO snowBallFollow = new CameraFollowPlayerSpeedVO();			//骑雪球状态
	public CameraFollowPlayerSpeedVO snowmobileFollow = new CameraFollowPlayerSpeedVO();		//骑雪地摩托状态
	public CameraFollowPlayerSpeedVO octopusFollow = new CameraFollowPlayerSpeedVO();			//骑章鱼状态
	public CameraFollowPlayerSpeedVO mammothFollow = new CameraFollowPlayerSpeedVO();			//骑猛犸象状态
	public CameraFollowPlayerSpeedVO dragonFollow = new CameraFollowPlayerSpeedVO();			//骑龙状态
	public CameraFollowPlayerSpeedVO wuguiFollow = new CameraFollowPlayerSpeedVO();			//骑乌龟状态
	
	public CameraFollowPlayerSpeedVO roadRotNone = new CameraFollowPlayerSpeedVO();			//当赛道没有角度偏移
	public CameraFollowPlayerSpeedVO roadRotUpAdd = new CameraFollowPlayerSpeedVO();			//赛道角色在上升阶段
	public CameraFollowPlayerSpeedVO roadRotDownAdd = new CameraFollowPlayerSpeedVO();			//下降阶段

	public float followSpeedMax = 60;			//镜头自身移动速度
	public float floorRotationMax = 60;		//当地面上坡的时候，镜头基础点角度偏转最大值
	
	public float attackShakeDistance = 0.2F;		//抖动为自身的百分比
	public float attackShakeTime = 0.2F;			//抖动速度倍率，相当于频率
}
