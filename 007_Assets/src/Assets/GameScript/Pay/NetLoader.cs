/*
 * Posts one step-log form per instance and then destroys its own GameObject. startSendLog starts
 * the doSendStepLogMsg coroutine, which keeps its WWW request in a field so getLoadPecent can
 * report progress while the post runs.
 */
using UnityEngine;
using System.Collections;

public class NetLoader : MonoBehaviour {

    public string msgSendURL = "http://127.0.0.1:8100/game/addAppLog"; // 日志地址 (设置项, 指向本机)
    private string petModelPath = "http://center.example/u3d";

    private WWW www;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
       
    }
    /// <summary>
    /// Returns the request's progress from 0 to 1. Returns 0 before any request starts or once the
    /// request reports an error.
    /// </summary>
    public float getLoadPecent()
    {
        if (www != null)
        {
            if (www.error != null)
            {
                return 0;
            }
            else
            {
                return www.progress;
            }
        }
        return 0;
    }

    public void startSendLog(int step)
    {
        StartCoroutine("doSendStepLogMsg", step);
    }
    IEnumerator doSendStepLogMsg(int step)
    {
        WWWForm from = new WWWForm();
        from.AddField("type",step); 
        from.AddField("imei", SystemInfo.deviceUniqueIdentifier.ToString());
        from.AddField("name", SystemInfo.deviceModel.ToString());
        from.AddField("app_id", "225");
        // On Android the package name is read from the current activity and only logged; it is not
        // added to the form.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            string pkgName = jo.Call<string>("getPackageName");

            Debug.Log("pkgName : " + pkgName);
        }
        
        www = new WWW(msgSendURL, from);
        // Suspends until the request finishes. The object is then destroyed whatever the outcome,
        // so each instance sends at most one log.
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
        }
        Debug.Log("sendLogOver" + step);
        destroyThis();
        
    }

    void OnDestroy()
    {

    }

    public void destroyThis()
    {
        Destroy(this.gameObject);
    }

}
