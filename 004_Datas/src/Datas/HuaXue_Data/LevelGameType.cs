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
	SCORE = Def,
	/// <summary>
	/// 活动关卡 (挑战)
	/// </summary>
	Activity,
	tiaozhan = Activity,
	LevelGameTypeEvent = Activity,
	TIME = Activity,
}
