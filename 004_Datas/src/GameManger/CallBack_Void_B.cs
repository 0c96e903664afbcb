/// <summary>
/// 回调 参数 bool
/// </summary>
public delegate void CallBack_Void_B(bool bl);
