/// <summary>
/// 相机淡入淡出
/// </summary>
public enum DortanorCameraFadeType{
	/// <summary>
	/// 淡入 (黑屏变亮)
	/// </summary>
	In,
	/// <summary>
	/// 淡出 (变黑屏)
	/// </summary>
	Out
}
