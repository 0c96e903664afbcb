/// <summary>
/// 拾取物 (骷髅币) 的位置: 生成器给的, 地面上的, 空中的 (ItemPickup.GetSpawnLocation).
/// </summary>
public enum PickupLocationType
{
	normal,
	Ground,
	Above,
}
