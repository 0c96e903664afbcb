using UnityEngine;

/// <summary>
/// 一局游戏的开始与结束 (游戏场景中的对象).
/// 开始 (Start): 新赛道 (TrackManager.Reset), 玩家放到起点并生成第一段路 (SetupPlayerPosition), 玩家按新局复位
/// (进入对决等待), 镜头回到玩家身后, 关卡开始 (LevelMgr.StartGame: 关卡状态, 对决进入 start, 开场镜头), 之后 Started.
/// 结束 (EndGame): 关卡规则 (LevelMgr.GameEnd) 或玩家死亡; 对决进入 end: 角色减速停下, 结束镜头, 结算界面.
/// 玩家死亡后、本局结束前可以复活 (Resurrect), 或放弃复活立即结束 (EndGameNoResurrect).
/// </summary>
public class GameLogic : MonoBehaviour {
	
	private static GameLogic instance;
	
	// 本局已经开始 (赛道已建好, 玩家在起点)
	public static bool Started { get; private set; }
	
	// 本局开始后经过的游戏时间 (暂停时不走)
	public static float PlayTime { get; private set; }
	
	// 本局已经结束
	private bool isEnd = false;
	
	public static GameLogic Instance
	{
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(GameLogic)) as GameLogic;
			}
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
		Started = false;
		PlayTime = 0;
	}
	
	void Start()
	{
		StartGame();
	}
	
	void Update()
	{
		if (Started) {
			PlayTime += Time.deltaTime;
		}
	}
	
	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
			Started = false;
		}
	}
	
	private void StartGame()
	{
		Debug.Log("GameLogic StartGame");
		
		isEnd = false;
		PlayTime = 0;
		
		// 本局的动态数据清零
		DynamicData.RunDistance = 0;
		DynamicData.RunTime = 0;
		
		PlayerAvatar player = CharHelper.GetAvatar();
		
		// 新赛道 (新的随机种子)
		TrackManager.Instance.Reset();
		
		// 玩家放到起点, 生成第一段路
		TrackManager.Instance.SetupPlayerPosition();
		
		// 新局复位: 状态, 速度, 载具, 进入对决等待
		player.Reset(true, true);
		
		// 镜头回到玩家身后 (开场镜头会接管)
		CameraFollowPlayer.Instance.Reset();
		
		// 关卡开始: 关卡状态, 星星, 分数, 对决进入 start
		LevelMgr.instance.StartGame();
		
		// 角色技能 (场景里有技能管理时)
		if (SkillManager.instance != null)
		{
			SkillManager.instance.InitSkill();
		}
		
		Started = true;
	}
	
	/// <summary>
	/// 结束本局. 关卡还没有结束时 (玩家死亡), 先由关卡结束 (保存星星, 结束界面, 胜负声音), 关卡会再调用这里.
	/// </summary>
	public void EndGame()
	{
		if (isEnd) {
			return;
		}
		
		LevelMgr levelMgr = LevelMgr.instance;
		if (levelMgr.isGamePlay && !levelMgr.isGameEnd) {
			levelMgr.GameEnd();
			return;
		}
		
		Debug.Log("GameLogic EndGame");
		isEnd = true;
		
		// 对决结束: 角色减速, 道具不再碰撞, 音乐停止, 结束镜头
		VersusMgr.instance.SetState(VersusState.end);
		
		// 还活着的玩家结束对决 (到达终点时已经结束的不会重复)
		PlayerAvatar player = CharHelper.GetAvatar();
		if (player.Alive) {
			player.SetVersusEnd();
		}
	}
	
	/// <summary>
	/// 玩家死亡后放弃复活: 不再等待死亡时间结束, 立即结束本局
	/// </summary>
	public void EndGameNoResurrect()
	{
		EndGame();
	}
	
	/// <summary>
	/// 复活死亡的玩家: 飞回赛道 (ActPlayerRespawning), 复活后有一段无敌时间; 本局已结束时不能复活
	/// </summary>
	public void Resurrect()
	{
		PlayerAvatar player = CharHelper.GetAvatar();
		if (isEnd || player.Alive) {
			return;
		}
		
		player.flags.resurrected = true;
		player.avatarStateMachine.SwitchTo(ActionCode.PlayerRespawning);
		
		// 本局复活次数 (结束日志)
		GameDataManager.addVal(G_DataType.REVIEVE_INFO_2, 1);
	}
	
	/// <summary>
	/// 玩家死亡时的分数, 记为本局分数 (结束日志)
	/// </summary>
	public void RegisterDeathScore(int score)
	{
		GameDataManager.setVal(G_DataType.RUNSCORE, score);
	}
}
