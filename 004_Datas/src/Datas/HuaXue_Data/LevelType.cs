/// <summary>
/// 关卡类型 (各版本界面的叫法是同一类型的别名)
/// </summary>
public enum LevelType
{
	/// <summary>
	/// 限时: 时间到结束
	/// </summary>
	Time,
	singleTime = Time,
	SCORE = Time,
	关卡限时 = Time,
	ET_Collect = Time,
	/// <summary>
	/// 竞速: 跑完路程结束
	/// </summary>
	Distance,
	challenge = Distance,
	PK = Distance,
	ET_RaiseSpeed = Distance,
	/// <summary>
	/// 超车
	/// </summary>
	Overtaking,
	/// <summary>
	/// 能量: 燃料用完结束
	/// </summary>
	Energy,
	energy = Energy,
	METER = Energy,
	关卡时间 = Energy,
	ET_Energy = Energy,
	/// <summary>
	/// 能量 星星
	/// </summary>
	EnergyStar,
	/// <summary>
	/// 收集水果
	/// </summary>
	collect,
	TIME = collect,
	ET_Score = collect,
	/// <summary>
	/// 话费关卡
	/// </summary>
	PRICE,
	关卡手机充值 = PRICE,
}
