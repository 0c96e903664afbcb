/*
 * Runs the per-frame rules of one level. Init takes the level data and shared flag objects from
 * LevelMgr. Each Update then advances the level clock, checks whether the level has ended, awards
 * stars, and pushes speed, round, time, progress, life and collection data to the UI through
 * PortMgr.portUI. The end rule depends on the level type: a time limit, the road end, or energy
 * running out. When a time or energy end hits with fewer than three stars and the player has not
 * declined before, the game is paused and a buy view opens; GameEndBuy later applies the choice
 * and resumes. Once a frame finishes with isEnd true, LevelMgr.GameEnd is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGameLogic {
	public DataLevelVO levelVO;
	
	/// <summary>
	/// Set by the end checks each frame. Once a frame leaves it true, Update returns early from
	/// then on, so the clock, stars and UI stop changing.
	/// </summary>
	private bool isEnd = false;
	/// <summary>
	/// Turned on only inside CheckEndEnergy, so the energy bar appears only on Energy and
	/// EnergyStar levels, starting from the first Update rather than from Init.
	/// </summary>
	private bool isEnergyView = false;
	/// <summary>
	/// Set when the player declines the buy offer; CheckEndBuy then refuses further offers, so the
	/// next end check ends the level.
	/// </summary>
	private bool isClose = false;
	
	// 星星记录
	private LevelMgr levelMgr;
	private LevelStarFlags starFlags;
	public LevelFlags levelFlags;
	
	// 玩家信息
	private PlayerAvatar playerAvatar;
	
	// 册面图标
	private AvatarLevelViewVO[] avatarRoadViewArr;

	// 收集物信息
	private List<LevelCollectVO> itemProList = new List<LevelCollectVO>();

	// 生命值
	private AvatarLifeViewVO[] lifeList;

	/// <summary>
	/// Must run after LevelMgr has created its levelFlags and starFlags, because this object keeps
	/// references to those same instances. It also fills the UI once before the first frame.
	/// </summary>
	public void Init()
	{
		levelMgr = LevelMgr.instance;
		starFlags = levelMgr.starFlags;
		levelVO = levelMgr.currLevelVO;
		levelFlags = levelMgr.levelFlags;
		
		playerAvatar = CharHelper.GetAvatar ();
		UpdateStar ();
		UpdateView ();
	}
	
	/// <summary>
	/// Paused or ended levels skip everything here, including the clock and the run-time totals.
	/// </summary>
	public void Update()
	{
		if (isEnd || PauseManager.Pause) {
			return;
		}
		
		// gameTimeStop freezes only the level clock; the end checks, stars and UI updates still
		// run.
		if(!levelFlags.gameTimeStop)
			levelFlags.gameTimeCurr += Time.deltaTime;
		
		// 游玩时间累加
		DynamicData.RunDistance = CharHelper.GetAvatarFlags().travelledDistance;
		DynamicData.RunTime += Time.deltaTime;
		
		// End is checked before stars because the Time, TimeLess and Rank stars count only when
		// isEnd is true. This order lets those stars be awarded on the same frame, before GameEnd
		// reads starCount.
		UpdateEnd ();
		
		UpdateStar ();
		
		UpdateView ();
		
		if (isEnd) {
			levelMgr.GameEnd();
		}
		
	}
	
	/// <summary>
	/// Walks the level's star thresholds, marking each met one through CheckStar and feeding the UI
	/// progress entry through AddItemPro. Collection and distance stars can be earned mid-run. Time
	/// and TimeLess stars need the level to have ended, and a Rank star needs a positive rank at or
	/// under the threshold, so rank 0 never qualifies. Example: Banana values {10, 20, 30} with 20
	/// bananas marks stars 0 and 1.
	/// </summary>
	private void UpdateStar()
	{
		LevelStarType levelStarType = levelVO.starType;
		int[] starValueList = levelVO.StarValue();
		int totalVal;
		
		for (int i=0, len=starValueList.Length; i<len; i++) {
			totalVal = starValueList[i];
			
			switch (levelStarType) {
			case LevelStarType.Gold:
				CheckStar(i, starFlags.goldCount >= totalVal);
				AddItemPro (levelStarType, starFlags.goldCount, totalVal, StarCoverType.BigCover);
				break;
			case LevelStarType.Time:
				CheckStar(i, isEnd && levelFlags.gameTimeCurr >= totalVal);
				// Time is the only type using SmallCover, so its progress total tracks the
				// smallest threshold instead of the largest.
				AddItemPro (levelStarType, Mathf.FloorToInt(levelFlags.gameTimeCurr), totalVal, StarCoverType.SmallCover);
				break;
			case LevelStarType.TimeLess:
				CheckStar(i, isEnd && levelFlags.gameTimeCurr < totalVal);
				AddItemPro (levelStarType, Mathf.FloorToInt(levelFlags.gameTimeCurr), totalVal, StarCoverType.BigCover);
				break;
			case LevelStarType.Banana:
				CheckStar(i, starFlags.bananaCount >= totalVal);
				AddItemPro (levelStarType, starFlags.bananaCount, totalVal, StarCoverType.BigCover);
				break;
			case LevelStarType.Pineapple:
				CheckStar(i, starFlags.pineappleCount >= totalVal);
				AddItemPro (levelStarType, starFlags.pineappleCount, totalVal, StarCoverType.BigCover);
				break;
			case LevelStarType.Strawberry:
				CheckStar(i, starFlags.strawberryCount >= totalVal);
				AddItemPro (levelStarType, starFlags.strawberryCount, totalVal, StarCoverType.BigCover);
				break;
				
			case LevelStarType.Rank:
				int rankingVal = CharHelper.GetAvatarFlags().rankingCurr;
				CheckStar(i, isEnd && rankingVal > 0 && rankingVal <= totalVal);
				AddItemPro (levelStarType, rankingVal, totalVal, StarCoverType.BigCover);
				break;
			case LevelStarType.Dist:
				CheckStar(i, CharHelper.GetAvatarFlags().travelledDistance >= totalVal);
				AddItemPro (levelStarType, Mathf.FloorToInt(CharHelper.GetAvatarFlags().travelledDistance), totalVal, StarCoverType.BigCover);
				break;
			case LevelStarType.Recharge:
				AddItemPro (levelStarType, CharHelper.GetAvatarFlags().phoneCost, totalVal, StarCoverType.BigCover);
				break;
			}
		}
	}
	
	private void UpdateView()
	{
		PortMgr.portUI.GameViewSetSpeed(playerAvatar.physics.GetEngineSpeed(), playerAvatar.attributes.viewSpeedMax, playerAvatar.attributes.viewSpeedScale);
		// levelRoundCount is zero-based, so 1 is added for display; a count of 0 shows round 1 of
		// levelRoundTotal.
		PortMgr.portUI.GameViewSetRound(playerAvatar.flags.levelRoundCount + 1, levelVO.levelRoundTotal);
		PortMgr.portUI.GameViewSetTime(levelFlags.gameTimeCurr);
		
		// 路的长度
		UpdateRoadLen();
		PortMgr.portUI.GameViewSetAvatarData(avatarRoadViewArr);
		
		// 生命值
		UpdateLifeList();
		PortMgr.portUI.GameViewSetAvatarLife(lifeList);
		
		// 收集物
		PortMgr.portUI.GameViewSetCollect(itemProList.ToArray());

		if (isEnergyView) {
			PortMgr.portUI.GameViewSetEnergy(playerAvatar.flags.energy, playerAvatar.attributes.energyMax);
		}
	}
	
	/// <summary>
	/// Fills slot 0 with the player and slot i with ghost i-1. The array is sized from the ghost
	/// count only on the first call. Progress is travelled distance over road length, clamped to
	/// [0, 1]: 50 of 100 gives 0.5, and 250 gives 1.
	/// </summary>
	private void UpdateRoadLen()
	{
		GhostManager manager = GhostManager.Instance;
		
		// 初始化数据
		if (avatarRoadViewArr == null) {
			if (manager.hasGhost) {
				avatarRoadViewArr = new AvatarLevelViewVO[manager.GetGhostCount() + 1];
			}
			else {
				avatarRoadViewArr = new AvatarLevelViewVO[1];
			}
			
			avatarRoadViewArr[0] = new AvatarLevelViewVO(((DataEquipVO)playerAvatar.dataRoleVO).id);
			for (int i=1, len=avatarRoadViewArr.Length; i<len; i++) {
				avatarRoadViewArr[i] = new AvatarLevelViewVO(((DataEquipVO)manager.GetAvatar(i-1).dataRoleVO).id);
			}
		}
		
		
		// 更新
		avatarRoadViewArr[0].roadScale = Mathf.Clamp(playerAvatar.flags.travelledDistance / LevelRoad.instance.roadFlags.roadLength, 0, 1);
		avatarRoadViewArr[0].rank = playerAvatar.flags.rankingCurr;
		if (manager.hasGhost) {
			for (int i=1, len=avatarRoadViewArr.Length; i<len; i++) {
				avatarRoadViewArr[i].roadScale = Mathf.Clamp(manager.GetAvatarFlags(i-1).travelledDistance / LevelRoad.instance.roadFlags.roadLength, 0, 1);
				avatarRoadViewArr[i].rank = manager.GetAvatarFlags(i-1).rankingCurr;
			}
		}
	}

	/// <summary>
	/// Picks the end rule for the level type; Distance and Overtaking end only when the road-end
	/// flag is set. Ghosts are told the game ended only if isEnd is still true after the check, so
	/// a pending buy offer does not stop them.
	/// </summary>
	private void UpdateEnd()
	{
		switch (levelVO.levelType) {
		case LevelType.Time:
			CheckEndTime ();
			break;
		case LevelType.Distance:
		case LevelType.Overtaking:
			CheckEndSpeed();
			break;
		case LevelType.Energy:
			CheckEndEnergy();
			break;
		case LevelType.EnergyStar:
			CheckEndEnergy();
			break;
		}
		
		if (isEnd) {
			if (GhostManager.Instance.hasGhost) {
				GhostManager.Instance.SetGameEnd();
			}
		}
	}
	
	// 达到极限时间
	private void CheckEndTime()
	{
		// 如果已经是结束状态，就不再判断
		isEnd = levelFlags.isLevelRoadEnd;
		// Reaching the road end ends the level regardless of remaining time and silences any
		// running time warning.
		if (isEnd) {
			if (SoundManager.Instance.IsPlayingFx<SndIdInGame>(SndIdInGame.LevelLimitTimeWarn)) {
				SoundManager.Instance.StopFx<SndIdInGame>(SndIdInGame.LevelLimitTimeWarn);
			}
			return;
		}
		
		LevelType levelType = levelVO.levelType;
		
		int[] arrayVal = levelVO.StarValue();
		// The first star value doubles as the time limit: with {120, 90, 60} the level ends when
		// the clock reaches 120 seconds.
		isEnd = levelFlags.gameTimeCurr >= arrayVal[0];
		if (isEnd) {
			// 结束提示
			if (SoundManager.Instance.IsPlayingFx<SndIdInGame>(SndIdInGame.LevelLimitTimeWarn)) {
				SoundManager.Instance.StopFx<SndIdInGame>(SndIdInGame.LevelLimitTimeWarn);
			}
			
			// When an offer is made, isEnd is reset so Update does not call GameEnd this frame;
			// the level continues after GameEndBuy resumes it.
			if (CheckEndBuy()) {
				isEnd = false;
				GameEndBuyView(levelType);
				return;
			}
		}
		else {
			// 结束前声音提示
			if (levelFlags.gameTimeCurr >= arrayVal[0] - 10) {
				// Within 10 seconds of the limit the warning starts (from 110 for a 120 limit),
				// checking first so the sound is not restarted every frame.
				if (!SoundManager.Instance.IsPlayingFx<SndIdInGame>(SndIdInGame.LevelLimitTimeWarn)) {
					SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.LevelLimitTimeWarn);
				}
			}
		}
	}
	
	// 距离极限，超越极限
	private void CheckEndSpeed()
	{
		// 路的长度大于某个值
		isEnd = levelFlags.isLevelRoadEnd;
	}
	
	// 体力为０各能量为０
	private void CheckEndEnergy()
	{
		isEnergyView = true;
		
		LevelType levelType = levelVO.levelType;
		
		// 满足三颗星就不要判断了
		isEnd = playerAvatar.flags.energy <= 0;
		
		// With three or more stars already earned, empty energy still ends the level, but no buy
		// offer is made and only the warning is stopped.
		if (levelFlags.starCount >= 3) {
			if (SoundManager.Instance.IsPlayingFx<SndIdInGame>(SndIdInGame.LevelLimitEnergyWarn)) {
				SoundManager.Instance.StopFx<SndIdInGame>(SndIdInGame.LevelLimitEnergyWarn);
			}
		} else if(isEnd) {
			if (SoundManager.Instance.IsPlayingFx<SndIdInGame>(SndIdInGame.LevelLimitEnergyWarn)) {
				SoundManager.Instance.StopFx<SndIdInGame>(SndIdInGame.LevelLimitEnergyWarn);
			}
			
			if (CheckEndBuy()) {
				isEnd = false;
				GameEndBuyView(levelType);
				return;
			}
		}
		else {
			// The low-energy warning plays while energy is below five times energyLoseSpeed and
			// stops once energy is back above it; a lose speed of 2 warns under 10.
			if (playerAvatar.flags.energy < playerAvatar.attributes.energyLoseSpeed * 5) {
				if (!SoundManager.Instance.IsPlayingFx<SndIdInGame>(SndIdInGame.LevelLimitEnergyWarn)) {
					SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.LevelLimitEnergyWarn);
				}
			}
			else {
				if (SoundManager.Instance.IsPlayingFx<SndIdInGame>(SndIdInGame.LevelLimitEnergyWarn)) {
					SoundManager.Instance.StopFx<SndIdInGame>(SndIdInGame.LevelLimitEnergyWarn);
				}
			}
		}
	}
	
	/// <summary>
	/// An offer is made only while the player has not declined one and fewer than three stars are
	/// earned.
	/// </summary>
	private bool CheckEndBuy()
	{
		return !isClose && levelFlags.starCount < 3;
	}
	
	// 游戏结束购买
	private void GameEndBuyView(LevelType endType)
	{
		PauseManager.Instance.SetPause(true); // 暂停游戏
		PortMgr.portUI.GameViewGameEndBuyView(endType);
	}
	/// <summary>
	/// Called with the player's choice from the buy view. On acceptance, Energy levels add val
	/// capped at energyMax, Time levels take val off the elapsed clock floored at 0 (125 minus 30
	/// gives 95), and EnergyStar refills energy fully. Declining sets isClose so no further offer
	/// appears; either way the game is unpaused.
	/// </summary>
	public void GameEndBuy(bool bln, float val)
	{
		if (bln) {
			switch (levelVO.levelType) {
			case LevelType.Energy:
				playerAvatar.flags.energy = Mathf.Min(playerAvatar.attributes.energyMax, playerAvatar.flags.energy + val);
				break;
			case LevelType.Time:
				levelFlags.gameTimeCurr = Mathf.Max(0, levelFlags.gameTimeCurr - val);
				break;
			case LevelType.EnergyStar:
				playerAvatar.flags.energy = playerAvatar.attributes.energyMax;
				break;
			}
		}
		else {
			// 点了关闭后游戏不再弹出
			isClose = true;
		}
		
		PauseManager.Instance.SetPause(false); // 恢复游戏
	}
	
	public LevelCollectVO[] GetItemProList()
	{
		return itemProList.ToArray();
	}

	/// <summary>
	/// Keeps one progress entry per star type and overwrites curr on every call. BigCover raises
	/// total when a larger threshold arrives and SmallCover lowers it for a smaller one, so
	/// thresholds {50, 100, 150} settle on 150 and 50 respectively.
	/// </summary>
	private void AddItemPro(LevelStarType starType, int currVal, int starVal, StarCoverType starCoverType)
	{
		LevelCollectVO itemPro;
		
		for (int i=0; i<itemProList.Count; i++) {
			itemPro = itemProList[i];
			
			if (itemPro.type == starType) {
				itemPro.curr = currVal;
				
				if (starCoverType == StarCoverType.BigCover) {
					if (starVal > itemPro.total) {
						itemPro.total = starVal;
					}
				}
				else if (starCoverType == StarCoverType.SmallCover) {
					if (starVal < itemPro.total) {
						itemPro.total = starVal;
					}
				}
				
				return;
			}
		}
		
		itemPro = new LevelCollectVO();
		itemPro.type = starType;
		itemPro.curr = currVal;
		itemPro.total = starVal;
		itemProList.Add(itemPro);
	}
	
	enum StarCoverType {
		BigCover,
		SmallCover,
	}
	
	/// <summary>
	/// Marks star ind the first time its condition holds. Stars are never revoked, and repeat hits
	/// do not raise starCount again.
	/// </summary>
	private void CheckStar (int ind, bool isComplete)
	{
		if (isComplete) {
			if (!levelFlags.starComplete[ind]) {
				levelFlags.starComplete[ind] = true;
				levelFlags.starCount++;
			} 
		}
	}
	
	// 生命值
	private void InitLifeList()
	{
		// Allocated once, with one slot for the player plus one per ghost present at that moment.
		if (lifeList == null) {
			lifeList = new AvatarLifeViewVO[GhostManager.Instance.GetGhostCount() + 1];

			lifeList[0] = new AvatarLifeViewVO();

			for (int i=0, len=GhostManager.Instance.GetGhostCount(); i<len; i++) {
				lifeList[i+1] = new AvatarLifeViewVO();
			}
		}
	}

	private void UpdateLifeList()
	{
		InitLifeList();

		// The player's own life bar is never shown over the character, though its values are still
		// filled in.
		lifeList[0].lifeShow = false;
		lifeList[0].lifeCurr = playerAvatar.flags.life;
		lifeList[0].lifeMax = playerAvatar.attributes.lifeMax;


		// Despite its name, screenPos is the camera's world position, used to measure each ghost's
		// distance from the camera.
		Vector3 screenPos = 	CameraFollowPlayer.Instance.GetCamera().transform.position;
		float colDis = 0;
		for (int i=0, len=GhostManager.Instance.GetGhostCount(); i<len; i++) {
			GhostAvatar avatar = GhostManager.Instance.GetAvatar(i);

			// A ghost's life bar shows only while the player is not in the Hover state and the
			// player's attack rectangle touches that ghost.
			if (playerAvatar.avatarStateMachine.GetCurrentState () != ActionCode.Hover && 
				playerAvatar.CheckAttackRect(ref colDis, playerAvatar, avatar)) {
				lifeList[i+1].lifeShow = true;
			}
			else {
				lifeList[i+1].lifeShow = false;
			}

			if ( avatar.flags.travelledDistance >  playerAvatar.flags.travelledDistance 
			    && avatar.flags.travelledDistance < playerAvatar.flags.travelledDistance) {
				lifeList[i+1].hurtShow = true;
			}
			else {
				lifeList[i+1].hurtShow = false;
			}

			lifeList[i+1].pos = CameraFollowPlayer.Instance.GetUIPoint(avatar.trans, 1.6f);

			lifeList[i+1].distance = Vector3.Distance(screenPos, avatar.trans.position);

			lifeList[i+1].lifeCurr = avatar.flags.life;
			lifeList[i+1].lifeMax = avatar.attributes.lifeMax;
		}
	}
}
