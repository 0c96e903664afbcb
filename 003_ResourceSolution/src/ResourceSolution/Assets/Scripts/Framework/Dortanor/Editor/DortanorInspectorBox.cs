/// <summary>
/// 检视面板框样式
/// </summary>
public enum DortanorInspectorBox{
	None
}
