/*
 * Sends numbered step events to a native Android logging class, but only while stored preferences
 * allow it. Awake registers the scene instance, keeps it across scene loads and, on Android only,
 * binds the Java class into mCls. Each Send* method passes a fixed step number to sendStepLog,
 * which first asks NeedSendStep whether logging is still allowed. SendStartGameStep then stores
 * "1" under the key NeedSendStep last checked, which stops later steps for that flag.
 */
using UnityEngine;
using GameUtil;
using GameData;

public class DevieceLogManager : MonoBehaviour {

    private static DevieceLogManager _instance = null;
    private AndroidJavaClass mCls;

    public int appId = 226;//直接写在类里面，每个APP单独导出一份安装包
    /// <summary>
    /// Set by NeedSendStep from the "appLog" preference and stays -1 until that preference is
    /// non-empty. If no flag was ever read, for example off Android, SendStartGameStep saves under
    /// "appLog_-1".
    /// </summary>
    private int curFlag=-1;
    public static DevieceLogManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DevieceLogManager();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        Debug.Log("DeviceLogManager Awake");
        DontDestroyOnLoad(this.gameObject); 
		if (Application.platform == RuntimePlatform.Android)
		{
            mCls = new AndroidJavaClass("com.letang.logsdk.LogSDK");
            Debug.LogError("mCls === " + mCls);
		}
    }


    #region 发送日志 
    public void sendStepLog(int step)
    {
        try
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            if(!NeedSendStep())
            {
                Debug.LogError("Dont' send log");
                return;
            }
            Debug.LogError("Need send log");
            if (mCls == null)
            {
                Debug.LogError("日志SDK初始化失败 : " + step);

                return;
            }

            Debug.Log("sendStepLog:" + step + "|" + SystemInfo.deviceUniqueIdentifier.ToString() + "|" + SystemInfo.deviceModel + "|" + SystemInfo.systemMemorySize + "M");

            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.Log("DevieceLogManager start--V2");

                // Calls the static Java sendLog with the current activity, the step number and
                // appId. Any exception in this method falls to the catch, which only logs it, so
                // callers never see a failure.
                mCls.CallStatic("sendLog", jo, step, appId);
                Debug.Log("DevieceLogManager Successed-V2");
            }
        }
        catch
        {
            Debug.LogError("发送日志失败");
        }
    }

    public bool NeedSendStep()
    {
        string curText = PlayerUtils.GetString("appLog", "");
        Debug.LogError("NeedSendStep11---" + curText);
        if (!string.IsNullOrEmpty(curText))
        {
            // int.TryParse writes 0 on failure, so a non-numeric "appLog" value gives flag 0, not
            // -1.
            int.TryParse(curText, out curFlag);
        }
        int curStatu = -1;
        curText = PlayerUtils.GetString("appLog_" + curFlag, "");
        Debug.LogError("NeedSendStep Flag ---" + curText);
        if (!string.IsNullOrEmpty(curText))
        {
            int.TryParse(curText,out curStatu);
            // Example: "appLog" = "3" and "appLog_3" = "1" returns false. A stored "0", a negative
            // number or unparsable text (read as 0) still allows sending.
            return curStatu <= 0;
        }
        else
        {
            return true;
        }
    }

    public void SendEnterGameStep()
    {
        sendStepLog(1);
    }

    public void SendLoadingStart()
    {
        sendStepLog(2);
    }

    public void SendLoadingFinish()
    {
        sendStepLog(3);
    }

    public void SendFinish()
    {
        sendStepLog(13);
    }

    public void SendLoadingGameStep()
    {
        sendStepLog(14);
    }

    public void SendStartGameStep()
    {
        sendStepLog(15);
        // Marks the current flag as done, so NeedSendStep returns false from then on.
        PlayerUtils.Save("appLog_" + curFlag, "1");
    }

    #endregion



}
