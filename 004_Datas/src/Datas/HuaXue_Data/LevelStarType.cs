/// <summary>
/// 关卡星星要求类型 (各版本界面的叫法是同一类型的别名)
/// </summary>
public enum LevelStarType
{
	/// <summary>
	/// 金币数
	/// </summary>
	Gold,
	friut_gold = Gold,
	ge = Gold,
	个 = Gold,
	/// <summary>
	/// 剩余时间
	/// </summary>
	Time,
	TIME = Time,
	miao = Time,
	十 = Time,
	/// <summary>
	/// 用时少于
	/// </summary>
	TimeLess,
	fenMiao = TimeLess,
	百 = TimeLess,
	/// <summary>
	/// 香蕉数
	/// </summary>
	Banana,
	friut_banana = Banana,
	SCORE_BANANA = Banana,
	PINEAPPLE = Banana,
	/// <summary>
	/// 菠萝数
	/// </summary>
	Pineapple,
	friut_pineapple = Pineapple,
	SCORE_PINEAPPLE = Pineapple,
	XINGSHIDA = Pineapple,
	/// <summary>
	/// 草莓数
	/// </summary>
	Strawberry,
	friut_strawberry = Strawberry,
	SCORE_STRAWBERRY = Strawberry,
	STRAWBERRY = Strawberry,
	/// <summary>
	/// 名次
	/// </summary>
	Rank,
	rank = Rank,
	ming = Rank,
	千万 = Rank,
	/// <summary>
	/// 路程 (米)
	/// </summary>
	Dist,
	METER = Dist,
	mi = Dist,
	亿 = Dist,
	/// <summary>
	/// 话费
	/// </summary>
	Recharge,
	gengxinling = Recharge,
	STRAWBERRY_GOLD,
	SCORE,
	zhang,
	千 = zhang,
	limit,
	万 = limit,
	none,
	十万 = none,
	count,
	百万 = count,
	overAllTime,
	overTimes,
	smashTreeTimes,
	smashManhole,
	flyThroughRoad,
	smashBarrier,
	flyTime,
	ENDGAME_START_TIME,
	ENDGAME_END_TIME,
	ENDGAME_GET_GOLD,
	ENDGAME_GET_PRO_FRAGMENT,
	ENDGAME_GET_RUSH_FRAGMENT,
	ENDGAME_GET_SKATE_FRAGMENT,
	ENDGAME_GET_RAND_RANK,
	ENDGAME_GET_USE_STAR,
}
