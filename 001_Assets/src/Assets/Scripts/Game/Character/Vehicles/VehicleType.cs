/// <summary>
/// 载具种类 (Vehicle.vehicleType). VehicleFactory 用 (int)type*100 作预制件缓存的键,
/// 所以每种载具一个值; 各版本的叫法是同一值的别名.
/// </summary>
public enum VehicleType
{
	NONE,
	None = NONE,
	// 喷气背包
	JETPACK,
	Jetpack = JETPACK,
	_Jetpack = JETPACK,
	// 雪地摩托
	SNOWMOBILE,
	Snowmobile = SNOWMOBILE,
	_Snowmobile = SNOWMOBILE,
	// 雪球
	SNOWBALL,
	_Snowball = SNOWBALL,
	// 鸟 (VehicleBird)
	KITE,
	PlasticBird = KITE,
	_Bird = KITE,
	SKULL,
	Carpet,
}
