/*
 * Serializable setup for a ghost racer: two avatar ids, snowboard and weapon ids, item-use and
 * lane-drift ranges, and its own RoadAvatarAttributeVO that starts from that class's defaults.
 */
using System;
using UnityEngine;


[Serializable]
public class RoadGhostBuildVO
{
	public int avatarId1 = 100;				//虚像角色id
	public int avatarId2 = 101;				//虚像角色id

	public int snowboardId = 960;			//虚像滑板id
	public int weaponId = 1100;				//虚像武器id
	public string speedItemStr = "0";		//虚像使用的道具
	public float speedItemTimeMin = 6;		//虚像道具使用时间
	public float speedItemTimeMax = 8;		//虚像道具使用时间
	public float roadSiteTimeMin = 8;		//偏离赛道的时间设置为上限
	public float roadSiteTimeMax = 10;		//偏离赛道的时间设置为下限
	public float roadSiteMin = -0.8F;		//偏离赛道的轨道索引设置为上限
	public float roadSiteMax = 0.8F;		//偏离赛道的轨道索引设置为下限

	public RoadAvatarAttributeVO attributes = new RoadAvatarAttributeVO();//虚像字段替换
}
