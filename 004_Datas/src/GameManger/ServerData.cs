/// <summary>
/// 服务器下发的开关参数: 这里没有服务器应答, 返回默认值
/// </summary>
public static class ServerData
{
	public static int GetIntParam(string key, int def)
	{
		return def;
	}
}
