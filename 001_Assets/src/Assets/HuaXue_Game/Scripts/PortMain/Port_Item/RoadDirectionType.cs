/// <summary>
/// 轨道转弯方向 (ItemRoadDirection 告诉界面). 段数据按名字存.
/// </summary>
public enum RoadDirectionType
{
	LEFT,
	RIGHT,
}
