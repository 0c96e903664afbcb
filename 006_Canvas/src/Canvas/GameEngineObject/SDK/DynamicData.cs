/// <summary>
/// 本局的动态数据 (关卡逻辑写入, 日志读取)
/// </summary>
public static class DynamicData
{
	public static float RunDistance;
	public static float RunTime;
}
