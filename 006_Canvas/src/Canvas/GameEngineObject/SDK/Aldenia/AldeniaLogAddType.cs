/// <summary>
/// 收集日志 (LogSender.SendCollectInfo) 的来源类型
/// </summary>
public enum AldeniaLogAddType
{
	BigWheel,
}
