/// <summary>
/// 向量赋值方式 (取值来源 | 赋值方式)
/// </summary>
[System.Flags]
public enum DortanorVectorType{
	Position=1,
	LocalPosition=2,
	LocalScale=4,
	ValueAdd=8,
	ValueSet=16
}
