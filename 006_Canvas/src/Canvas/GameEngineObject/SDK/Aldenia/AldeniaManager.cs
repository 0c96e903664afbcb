/*
 * Lazily created manager on a GameObject kept across scene loads. The first access adds the
 * LogSender and initializes it. RegisterUIInf replaces the view interface kept for SDK dialogs.
 */
using UnityEngine;

/// <summary>
/// Aldenia SDK 管理: SDK 对象, 日志发送 (LogSender), 给 SDK 弹框用的界面接口
/// </summary>
public class AldeniaManager : MonoBehaviour
{
	private static AldeniaManager _instance;
	public static AldeniaManager instance
	{
		get
		{
			if (_instance == null) {
				GameObject obj = new GameObject("AldeniaManager");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<AldeniaManager>();
				_instance.logSender = obj.AddComponent<LogSender>();
				_instance.logSender.Initialize();
			}
			return _instance;
		}
	}

	public Aldenia.AldeniaSDK aldeniaSDK = new Aldenia.AldeniaSDK();
	public LogSender logSender;
	public UIInf uiInf;

	public void RegisterUIInf(UIInf inf)
	{
		uiInf = inf;
	}
}
