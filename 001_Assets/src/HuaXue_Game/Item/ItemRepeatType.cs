/// <summary>
/// 连续收集物品的种类 (ItemRepeat.repeatType, ItemPoints.pointType).
/// 界面按 (int)类型-1 取提示图标, normal 没有图标.
/// </summary>
public enum ItemRepeatType
{
	normal,
	// 水果: 香蕉, 菠萝, 草莓
	banana,
	app,
	peach,
	// 武器图标 (GameView 按武器 id 选)
	shit,
	coffin,
	purify,
	bomb,
	hungry,
	// 话费卡
	phoneCard,
}
