/// <summary>
/// 关卡玩法
/// </summary>
public enum LevelGameType
{
	/// <summary>
	/// 主线关卡
	/// </summary>
	Def,
	Main = Def,
	Normal = Def,
	NORMAL = Def,
	level = Def,
	LevelMode = Def,
	/// <summary>
	/// 活动关卡 (挑战)
	/// </summary>
	Activity,
	tiaozhan = Activity,
	LevelGameTypeEvent = Activity,
	/// <summary>
	/// 计分玩法 (别的版本的界面用)
	/// </summary>
	SCORE,
	/// <summary>
	/// 计时玩法 (别的版本的界面用)
	/// </summary>
	TIME,
}
