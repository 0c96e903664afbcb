/*
 * Builds the ghost racers lazily from the level road data, then ranks the player and the ghosts on
 * every unpaused frame. The singleton block tracks destruction with static flags, so the next
 * instance that is found or awakened runs Initialize again, which clears the ghosts and the built
 * flag. Each ghost accessor calls Build, so ghosts appear only once LevelRoad.instance exists.
 * Ranks are written into each avatar's flags.rankingCurr.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 对决中的虚像：第一次被用到时（关卡开始，赛道已经建好）按当前赛道（LevelRoad.ghostBuildData）创建虚像并放到起点，
/// 每帧给玩家和虚像排名（先到终点的在前，其余按跑过的距离），并把起步加速、比赛结束传给所有虚像。
/// </summary>
public class GhostManager : MonoBehaviour
{
	#region Singleton pattern

	protected static bool setToNullAfterDestroy = true;

	private static bool destroyed = true;
	private static bool initializedAtLeastOnce = false;
	private static bool needInitialization = true;

	protected bool Destroyed
	{
		get{ return destroyed; }
	}

	private static GhostManager instance;

	public void Awake()
	{
		// A destroyed previous instance is replaced rather than reported as a duplicate.
		if (instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else if (instance != this)
			Debug.LogError("Two instances of the same singleton '" + this + "'");

		if (needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}

	public void OnDestroy()
	{
		destroyed = true;
		// The static flags outlive the object, so needInitialization makes the next instance run
		// Initialize and start fresh.
		needInitialization = true;
		if (setToNullAfterDestroy) instance = null;
	}

	public static GhostManager Instance
	{
		get
		{
			if (instance == null || destroyed || needInitialization)
			{
				if (instance == null || destroyed)
				{
					GhostManager instanceHandle = FindObjectOfType(typeof(GhostManager)) as GhostManager;
					if (instanceHandle != null)
					{
						instance = instanceHandle;
						destroyed = false;
					}
				}

				if (instance != null && !destroyed)
				{
					if (needInitialization)
					{
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				}
				else
				{
					// Once any instance has been initialized, a missing one just returns null
					// without logging.
					if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton GhostManager");
				}
			}

			return instance;
		}
	}

	#endregion

	private GhostAvatar[] ghosts = new GhostAvatar[0];
	private bool built = false;

	//按到达终点的先后
	private List<Avatar> finishedList = new List<Avatar>();

	public bool hasGhost
	{
		get { return GetGhostCount() > 0; }
	}

	protected void Initialize()
	{
		ghosts = new GhostAvatar[0];
		built = false;
		finishedList.Clear();
	}

	/** 创建当前赛道的虚像，放到各自的起点 */
	private void Build()
	{
		// While LevelRoad.instance is null this returns without setting built, so a later call can
		// still build.
		if (built || LevelRoad.instance == null)
			return;
		built = true;

		int count = LevelRoad.instance.GetGhostCount();
		int playerRoleId = GameDataManager.getVali(G_DataType.EQUIP_ROLE, false);
		PlayerAvatar player = CharHelper.IsInitialized() ? CharHelper.GetAvatar() : null;

		ghosts = new GhostAvatar[count];
		for (int i = 0; i < count; i++)
		{
			RoadGhostBuildVO vo = LevelRoad.instance.GetGhostBuildData(i);

			//虚像不用玩家正在用的角色
			int avatarId = vo.avatarId1 == playerRoleId ? vo.avatarId2 : vo.avatarId1;

			// avatarId falls back to avatarId2 when avatarId1 equals the player's equipped role.
			GhostAvatar ghost = CharBuilder.Instance.BuildGhost(vo, avatarId, vo.snowboardId, vo.weaponId);
			ghost.name = "Ghost" + i;
			ghost.avatarInd = i;
			ghost.dataRoleVO = DataCenter.GetDataRole(avatarId);
			// Ranks run from 1 to the ghost count plus the player; for example, 3 ghosts give
			// rankingTotal 4.
			ghost.flags.rankingTotal = count + 1;

			//距离和玩家从同一个起点算，才能比较先后
			ghost.SetTravelledInitDistance(player != null ? player.flags.travelledInitDistance : ghost.attributes.initSite.z);
			// Each ghost is placed at its own start site and then reset for a new race, like the
			// player.
			ghost.ResetTruckPosition(ghost.attributes.initSite, Quaternion.identity);
			ghost.Reset(true, true);

			ghosts[i] = ghost;
		}
	}

	public int GetGhostCount()
	{
		Build();
		return ghosts.Length;
	}

	public GhostAvatar GetAvatar(int ind)
	{
		Build();
		// ind is not range-checked and must be below GetGhostCount().
		return ghosts[ind];
	}

	public AvatarFlags GetAvatarFlags(int ind)
	{
		return GetAvatar(ind).flags;
	}

	public GhostAvatar[] GetAvatarList()
	{
		Build();
		return ghosts;
	}

	/** 起步加速 */
	public void VersusStartEndSpeed()
	{
		Build();
		for (int i = 0; i < ghosts.Length; i++)
		{
			ghosts[i].VersusStartEndSpeed();
		}
	}

	/** 游戏结束，虚像都停下 */
	public void SetGameEnd()
	{
		Build();
		for (int i = 0; i < ghosts.Length; i++)
		{
			ghosts[i].SetVersusEnd();
		}
	}

	void Update()
	{
		if (PauseManager.Pause)
			return;

		UpdateRanking();
	}

	/** 排名：先到终点的在前，其余按跑过的距离 */
	private void UpdateRanking()
	{
		// Without an initialized player, only the ghosts are ranked.
		PlayerAvatar player = CharHelper.IsInitialized() ? CharHelper.GetAvatar() : null;
		List<Avatar> racers = new List<Avatar>();
		if (player != null)
			racers.Add(player);
		racers.AddRange(ghosts);

		//新的一局又回到起点的不算到达
		finishedList.RemoveAll(a => a == null || a.flags.versusState != VersusState.end);
		//同一帧结束的（比如游戏结束时还在路上的虚像）按跑过的距离排先后
		List<Avatar> justFinished = new List<Avatar>();
		for (int i = 0; i < racers.Count; i++)
		{
			if (racers[i].flags.versusState == VersusState.end && !finishedList.Contains(racers[i]))
				justFinished.Add(racers[i]);
		}
		// Longest distance comes first, so racers that finish in the same frame keep their road
		// order.
		justFinished.Sort((a, b) => b.flags.travelledDistance.CompareTo(a.flags.travelledDistance));
		finishedList.AddRange(justFinished);

		for (int i = 0; i < racers.Count; i++)
		{
			Avatar avatar = racers[i];
			int finishInd = finishedList.IndexOf(avatar);
			int rank = 1;

			if (finishInd >= 0)
			{
				// Finishers rank by arrival order: the first entry in finishedList gets rank 1.
				rank += finishInd;
			}
			else
			{
				// Unfinished racers rank behind every finisher.
				rank += finishedList.Count;
				for (int j = 0; j < racers.Count; j++)
				{
					Avatar other = racers[j];
					// Only strictly longer distances count, so equal distances share a rank; for
					// example, distances 50, 80 and 80 with nobody finished give ranks 3, 1 and 1.
					if (other != avatar && !finishedList.Contains(other) && other.flags.travelledDistance > avatar.flags.travelledDistance)
						rank++;
				}
			}

			avatar.flags.rankingCurr = rank;
		}
	}
}
