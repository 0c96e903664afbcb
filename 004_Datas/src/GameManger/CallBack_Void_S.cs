/// <summary>
/// 回调 参数 string
/// </summary>
public delegate void CallBack_Void_S(string str);
