/*
 * Keeps the current level across scenes and drives each run. SetCurrLevel loads the level data and
 * road prefab, and StartGame creates fresh flag objects and a LevelGameLogic. Update ticks the
 * logic, combo and score only while playing, unpaused, not ended and in the versus state. GameEnd
 * saves the best star result and plays the finish sound.
 */
using UnityEngine;

public class LevelMgr : MonoBehaviour {
	
	public static LevelMgr instance;
	
	[DortanorInspector(label="进入测试路段")]
	public string testLevel = "";
	[DortanorInspector(label="打开的最大关卡", method="TestSetLevelMax")]
	public int testLevelMax = -1;
	
	public DataLevelVO currLevelVO;
	
	private Object 
	    levelRoadObj;

	[HideInInspector]
	public bool isGamePlay = false;
	[HideInInspector]
	public bool isGameEnd = false;
	[HideInInspector]
	public bool isPause = false;

	public LevelGameLogic gameLogic;
	public LevelStarFlags starFlags;
	public LevelComboFlags comboFlags;
	public LevelScoreFlags scoreFlags;
	public LevelFlags levelFlags;

	private int lastLevelId = 0;
	private LevelGameType levelGameType = LevelGameType.Main;
	
	/// <summary>
	/// Sets the singleton and keeps the object alive through scene loads.
	/// </summary>
	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public int GetLastLevelId()
	{
		return lastLevelId;
	}
	
	public float GetLevelTime()
	{
		return gameLogic.levelFlags.gameTimeCurr;
	}
	
	public LevelGameType GetLevelGameType()
	{
		return levelGameType;
	}
	
	public int GetLevelScore()
	{
		return scoreFlags.levelScore;
	}
	
	void Reset () {}
	
	void Update ()
	{
		if (PauseManager.Pause) {
			return;
		}
		
		if (isGameEnd) {
			return;
		}
		
		if (isGamePlay) {
			if (VersusMgr.instance) {
				if (VersusMgr.instance.GetState() == VersusState.versus) {
					// update
					gameLogic.Update();
					comboFlags.Update();
					scoreFlags.Update();
				}
			}
		}
		
		TestUpdate();
	}
	
	public void StartGame()
	{
		DortanorLog.Log("LevelMgr StartGame");
		
		isGamePlay = true;
		isGameEnd = false;


		// The flag objects must exist before gameLogic.Init, which takes its references from this
		// instance.
		levelFlags = new LevelFlags();
		starFlags = new LevelStarFlags();
		gameLogic = new LevelGameLogic();
		comboFlags = new LevelComboFlags();
		scoreFlags = new LevelScoreFlags();
		// 游戏管理开始
		gameLogic.Init();
		
		VersusMgr.instance.SetState(VersusState.start);

		GameDataManager.ResetInGame ();		
	}
	
	public void SetPause(bool pauseVal)
	{
		isPause = pauseVal;
	}
	
	public void GameEnd()
	{
		isGameEnd = true;
		PortMgr.portUI.GameViewGameEnd();

		GameLogic.Instance.EndGame();

		// Stars are recorded before the result sound, which plays the success sound when at least
		// one star was earned.
		SetLevelStar(currLevelVO.levelId, levelFlags.starCount);

		if (levelFlags.starCount > 0) {
			SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.LevelCompalte);
		}
		else {
			SoundManager.Instance.PlayFx<SndIdInGame>(SndIdInGame.LevelFailed);
		}
	}

	/// <summary>
	/// Keeps the best rating, so a stored 2 with a new 1 stays 2. Any starred result also raises
	/// item 1150's count to levelId when that is higher.
	/// </summary>
	public void SetLevelStar(int levelId, int starVal)
	{
		starVal = Mathf.Max(starVal, DataItemCenter.GetLevelStar(levelId));
		DataItemCenter.SetLevelStar(levelId, starVal);
		
		if (starVal > 0) {
			levelId = Mathf.Max(levelId, DataItemCenter.GetItemCount(1150));
			DataItemCenter.SetItemCount(1150, levelId);
		}
	}
	
	public void SetCurrLevel(LevelGameType levelGameTypeVal, int levelId)
	{
		levelGameType = levelGameTypeVal;
		GameDataManager.setVal (G_DataType.currLvId,levelId);
		Debug.Log ("SetCurrLevel: " + levelId);
		// Choosing the level already loaded only resets the existing road instead of reloading the
		// prefab.
		if (currLevelVO != null && levelId == currLevelVO.levelId) {
			Debug.Log ("重复关卡");
			LevelRoad.instance.LevelReset();
			return;
		}
		
		if (levelRoadObj != null) {
			Destroy(levelRoadObj);
			levelRoadObj = null;
		}
		lastLevelId = levelId;
		currLevelVO = DataCenter.GetDataLevel(levelId, levelGameType);
		string prefabName = currLevelVO.prefab;
		// A non-empty testLevel replaces the data's prefab name for the road loaded from
		// Resources.
		if (testLevel.Length > 0) {
			prefabName = testLevel;
		}
		
		levelRoadObj = Instantiate(Resources.Load("LevelRoad/" + prefabName));
	}
	
	/// <summary>
	/// Inspector hook that sets item 1150's count directly; a negative value only logs.
	/// </summary>
	public void TestSetLevelMax()
	{
		if (testLevelMax >= 0) {
			DataItemCenter.SetItemCount(1150, testLevelMax);
			Debug.Log("SetLevelMax " + testLevelMax);
		}
		else {
			Debug.Log("SetLevelMax  < 0");
		}
	}
	
	void TestUpdate()
	{
		
	}
}
