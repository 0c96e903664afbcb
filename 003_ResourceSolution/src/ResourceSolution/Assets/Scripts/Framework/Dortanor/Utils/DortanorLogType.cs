/// <summary>
/// 日志类型
/// </summary>
public enum DortanorLogType{
	Log,
	Warning,
	Error
}
