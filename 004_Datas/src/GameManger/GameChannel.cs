/// <summary>
/// 发行渠道 (G_DataType.PayChannel 存的渠道号; NONE: 没有设置渠道)
/// </summary>
public enum GameChannel
{
	NONE = 0,
	TENCENT,
	TENCENT_CB,
	INTEGRATION,
}
