/// <summary>
/// 计费结果 (与 JavaInterface 返回的结果码一致)
/// </summary>
public enum PayResult
{
    SUCCESS = 1,
}
