/*
 * Holds one level's road layout and lookup tables, and survives scene loads as a singleton.
 * CreatNextRoad steps a cursor through roadIndData, looping back to nextRoundIndex and counting
 * rounds at the end. The current segment's RoadVO supplies the indices into the name, camera and
 * avatar arrays.
 */
using UnityEngine;

public class LevelRoad : MonoBehaviour {
	
	public static LevelRoad instance;
	
	public LevelRoadFlags roadFlags;
	
	// 路的名字
	public string[] roadNameData;
	
	// 道具
	public GameObject[] itemData;
	
	// 路状态
	private int roadCount = 0;			// mgr索引
	private int roundCount = 0;

	public RoadVO[] roadIndData;

	
	// 镜头控制
	public RoadCameraAttribute roadCameraAtt;
	public RoadCameraFollowPlayerVO[] roadCameraData;

	// 角色属性控制
	public RoadAvatarAttributeVO[] roadAvatarAttributeData;

	// 鬼魂路线
	public RoadGhostSpeedItem[] ghostSpeed;
	public RoadGhostBuildVO[] ghostBuildData;

	public RoadGhostIconVO roadGhostIcon;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		// Starts one before roadStartIndex so the first CreatNextRoad lands on it.
		roadCount = roadFlags.roadStartIndex - 1;
	}
	
	/// <summary>
	/// Clears the static reference before destroying, so later lookups through instance find null.
	/// </summary>
	public void Clear()
	{
		instance = null;
		Destroy(gameObject);
	}

	public void LevelReset()
	{
		roadCount = roadFlags.roadStartIndex - 1;
		roundCount = 0;
	}
	
	public int GetRoundCount()
	{
		return roundCount;
	}
	
	/// <summary>
	/// With five segments, start 0 and nextRoundIndex 2, indices run 0 to 4, then 2 with round 1,
	/// then 3, 4, and 2 with round 2.
	/// </summary>
	public void CreatNextRoad()
	{
		roadCount++;
		
		if (roadCount >= roadIndData.Length) {
			roadCount = roadFlags.nextRoundIndex;
			roundCount++;
		}
	}
	
	public int GetRoadInd()
	{
		return roadCount;
	}
	
	public LevelRoadFlags GetRoadFlags()
	{
		return roadFlags;
	}
	
	// 得到路的ｖｏ
	private RoadVO GetRoadVO(int ind)
	{
		return roadIndData[ind];
	}
	
	// 得到路的名字索引
	public int GetRoadNameInd(int roadInd)
	{
		return GetRoadVO(roadInd).roadNameInd;
	}
	
	// 得到路的名字
	public string GetRoadName(int roadNameInd)
	{
		return roadNameData[roadNameInd];
	}
	public string[] GetRoadName()
	{
		return roadNameData;
	}
	
	// 道具
	public GameObject[] GetItemData()
	{
		return itemData;
	}
	
	// 镜头控制
	public RoadCameraAttribute GetCameraAtt()
	{
		return roadCameraAtt;
	}
	
	public int GetCameraVOInd(int roadInd)
	{
		return GetRoadVO(roadInd).cameraFollowInd;
	}
	
	public RoadCameraFollowPlayerVO GetCameraVO(int cameraInd)
	{
		return roadCameraData[cameraInd];
	}
	
	// 角色属性
	public int GetAvatarVOInd(int roadInd)
	{
		return GetRoadVO(roadInd).avatarInd;
	}
	
	public RoadAvatarAttributeVO GetAvataraVO(int avatarInd)
	{
		return roadAvatarAttributeData[avatarInd];
	}
	
	public int GetGhostCount()
	{
		return ghostBuildData.Length;
	}
	
	public RoadGhostBuildVO GetGhostBuildData(int i)
	{
		return ghostBuildData[i];
	}
	
	// 鬼魂路线
	public int GetGhostSpeedCount()
	{
		return ghostSpeed.Length;
	}
	/// <summary>
	/// Out-of-range indices are clamped: -1 reads the first entry, and any larger index reads the
	/// last.
	/// </summary>
	public RoadGhostSpeedVO[] GetGhostSpeed(int i)
	{
		i = Mathf.Clamp(i, 0, ghostSpeed.Length - 1);
		return ghostSpeed[i].ghostSpeedItem;
	}
	
	public RoadGhostIconVO GetRankGhostIcon()
	{
		return roadGhostIcon;
	}
}
