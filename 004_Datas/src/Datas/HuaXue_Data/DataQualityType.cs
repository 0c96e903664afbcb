/// <summary>
/// 装备品质 (DataEquipVO.quality / Item.quality 的值): E 最低 … A 最高, 界面上是 sj-D … sj-S
/// </summary>
public enum DataQualityType
{
	E = 0,
	D = 1,
	C = 2,
	B = 3,
	A = 4,
}
