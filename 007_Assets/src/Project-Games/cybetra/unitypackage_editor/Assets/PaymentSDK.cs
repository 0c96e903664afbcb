/*
 * Bridges the game to an Android payment plugin through Unity's AndroidJavaClass, with editor and
 * non-Android fallbacks. On Android, initPaymentSDK should run first: it keeps this object alive
 * across scenes, stores the plugin class handle in mJavaClass and passes the current activity to
 * its onCreate, and most other calls go through that shared handle. startPayment hands a charge
 * index to the plugin, or in the editor to JavaInterface.self.testSuccess. The iOS result methods
 * forward outcomes to PaymentManager.instance and then to its registered IOSInf callback. The
 * interfaces, delegates and enums declared alongside describe confirmation prompts, result
 * callbacks and charge kinds.
 */
using UnityEngine;

/// <summary>
/// The explicit values -1, 1 and 2 skip zero, so a default-initialised field of this type matches
/// none of the named members.
/// </summary>
public enum PayConfirmType
{
    No = -1,    //不弹确认框
    All = 1,    //经典版，每次计费都弹框
    Virtual = 2,//易玩版，每次游戏内消费才弹确认框
}
public interface OnConfirmPaymentListener
{
    void OnConfirm();
    void OnCancel();
}
public interface OnPaymentCallBack
{
    void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null);
}
public interface OnCostCurrencyListener { 
    void OnCost( int reqCode,ItemID itemId, int requestCount , string message , CallBack_Void_B onResult);
}
public interface IOSInf
{
    void OnIOSPayFail(string message);
    void OnIOSPaySuccess(int chargeId, int param1, string productIdentifier);
}
public delegate void OnLoadResult();
public delegate void OnPayResult(int requestCode,int resultCode,int chargeId,bool alreadyAddToUserData);
// public delegate void OnPayHandleResult(int resultCode, int charId, int price); (one declaration: JavaInterface.cs)
public delegate void OnPayEvent(bool isReq);
//计费对象类型
public enum ChargeType
{
    NONE = 0,           //默认值没有计费过
    ITEM = 1,           //购买道具
    UPGRADE = 2,        //升级计费
    ONEKEY_UPGRADE = 3, //一键升级
    MULTIPLE = 4,       //购买多份道具
    ALL = 5,            //购买礼包
}
public class PaymentSDK : MonoBehaviour
{

    //计费参数
    AndroidJavaClass mJavaClass = null;

    /// <summary>
    /// Daily spending threshold that checkLimit compares against PaymentManager's total for today;
    /// getLimitPrice overwrites it from the plugin, and the free version forces it to 0.
    /// </summary>
    public int limitPrice = 30;
    public bool isFreeVersion = false;

    // 获取计费额度值
    public void getLimitPrice()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // int.Parse throws FormatException on a non-numeric reply, leaving limitPrice
                // unchanged; the free-version check runs after parsing, so it overrides whatever
                // the plugin returned.
                string price = mJavaClass.CallStatic<string>("getprice");
                limitPrice = int.Parse(price);
                if (isFreeVersion)
                    limitPrice = 0;
            }
        }
    }

    /// <summary>
    /// Because isFreeVersion is also set, any later getLimitPrice call resets limitPrice to 0
    /// again.
    /// </summary>
    public void getFreeVersion(){
        limitPrice = 0;
        isFreeVersion = true;
    }

    /// <summary>
    /// Returns true only the first time today's total reaches limitPrice while the saved flag is 0,
    /// then saves 1 so later calls return false. Example: limit 30, total 30, flag 0 gives true;
    /// the next call with total 45 gives false.
    /// </summary>
    bool checkLimit(){

        if ((PaymentManager.instance.getChargePriceCountForToday() >= limitPrice))
        {
            if(isLimit == 0){

                isLimit = 1;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Persisted through PlayerUtils under the key "isLimit" with default 0, so checkLimit's
    /// one-shot state survives restarts; this class only ever writes 1 to it.
    /// </summary>
    public int isLimit
    {
        get
        {
            return PlayerUtils.GetInt("isLimit",0);
        }
        set
        {
            PlayerUtils.Save("isLimit", value); 
        }
    }
    //初始化计费
    public void initPaymentSDK()
    {
        // Keeps this object, and with it mJavaClass, alive across scene loads.
        DontDestroyOnLoad(gameObject);
        // calling android java static function
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaClass.CallStatic("onCreate", jo);
                }
            }
        }
    }
    //是否移动用户
    public void getIsCMUser()
    { 
        if (Application.platform == RuntimePlatform.Android)
        {
            // On other platforms isCM keeps its previous value, false unless set elsewhere.
            isCM = mJavaClass.CallStatic<bool>("isCMuser");
        } 
    }

    public bool isCM = false; //是否移动卡

    //是否有网络
    public bool isHaveInternet
    {
        get
        {
            // Outside Android the property reports true without asking the plugin.
            if (Application.platform != RuntimePlatform.Android)
            {
                return true;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//java代码，调用静态的getActivity方法
                {
                    return mJavaClass.CallStatic<bool>("IsHaveInternet", jo);
                }
            }
        }
    }

    public void onPause()
    {
        // Recreates the class handle on each call instead of relying on initPaymentSDK having set
        // mJavaClass.
        mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mJavaClass.CallStatic("pause", jo);
            }
        }
    }

    public bool _isHaveInternet = false;
    //开始计费
    public void startPayment(int _chargeIndex)
    { 
        Debug.LogError("startPayment__"+_chargeIndex + "__" + Application.platform);
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass.CallStatic("doCharge" ,_chargeIndex); 
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            JavaInterface.self.testSuccess(_chargeIndex);
        }

    }
    //IOS计费回调事件
    void OnIOSPayFail(string message)
    {
        Debug.LogError("OnIOSPayFail___"+message);
        // Reports failure to PaymentManager with -1 in every argument before notifying the iOS
        // callback; if none is registered, only an error is logged.
        PaymentManager.instance.OnPayHandleResult(-1,-1,-1);
        if(PaymentManager.instance.mIOSCallback != null){
             PaymentManager.instance.mIOSCallback.OnIOSPayFail(message);
        }else
        { 
            Debug.LogError("设置IOS计费结果回调--PaymentManager.instance.RegisterIOSCallback");
        }

    }
    void OnIOSPaySuccess(bool result, int chargeId, string productIdentifier)
    {
        Debug.LogError("OnIOSPaySuccess"+chargeId);
        // Success is reported as result code 1 with the charge id and -1 as the third argument;
        // the IOSInf callback also receives -1 for param1.
        PaymentManager.instance.OnPayHandleResult(1, chargeId, -1);
        if (PaymentManager.instance.mIOSCallback != null)
        {
            PaymentManager.instance.mIOSCallback.OnIOSPaySuccess(chargeId, -1, productIdentifier);
        }
        else
        {
            Debug.LogError("设置IOS计费结果回调--PaymentManager.instance.RegisterIOSCallback");
        }

    }

    //退出游戏
    public void exitGame() {

        // On Android, quitting is delegated to the plugin's exitGame with the activity; elsewhere
        // Application.Quit is called, which Unity ignores in the editor.
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaClass.CallStatic("exitGame", jo);
                }
            }
        } else {
            Application.Quit();
        }
    }
    
	//是否有跳转链接
	public bool haveMoreGame(){
        try
        {
            // Returns false while no handle exists and on any exception, so callers can treat a
            // missing plugin as having no link.
            if (null == mJavaClass)
            {
                return false;
            }
            return mJavaClass.CallStatic<bool>("haveMoreGame");
        }
        catch (System.Exception)
        {
            return false;
        }
	}
	
	//跳转链接
	public void startMoreGame(){
        try
        {
            // Any exception from creating the handle or calling the plugin is caught and ignored.
            mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaClass.CallStatic("startMoreGame", jo);
                }
            }
        }
        catch (System.Exception)
        {
           
	}
	}
	
	//是否开启音乐
    public bool isMusic() {
        // With no plugin handle, music is reported as on.
        if (null == mJavaClass)
        {
            return true;
        }
        return mJavaClass.CallStatic<bool>("isMusicon");
	}
    //关于
    public string getAbout()
    {

        // Non-Android builds get fixed placeholder text, while on Android a missing handle yields
        // an empty string.
        if (Application.platform != RuntimePlatform.Android)
        {
            return "这里是关于信息文本";
        }
        if (null == mJavaClass)
        {
            return "";
        }
        return mJavaClass.CallStatic<string>("getaboutstr");
    }
    //帮助
    public string getHelp()
    {
        // Uses the same fallbacks as getAbout: placeholder text off Android, and an empty string
        // when there is no handle.
        if (Application.platform != RuntimePlatform.Android)
        {
            return "这里是帮助信息文本";
        }
        if (null == mJavaClass)
        {
            return "";
        }
         return mJavaClass.CallStatic<string>("gethelpstr");
    }
    //是否电信卡
    public bool isCTCard()
    {
        // Returns false until some method has created the handle in mJavaClass.
        if (null != mJavaClass)
        {
            return mJavaClass.CallStatic<bool>("isCT");
        }
        return false;
    }
}
