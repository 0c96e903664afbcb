/*
 * Decides at launch whether startup information needs requesting, remembering in PlayerPrefs the
 * day of the last successful update. SendStartupInfo reloads that date, and when the device is
 * offline or the last update was today, marks the information available and reports false.
 * OnStartupInfo saves today's date on success and forwards the result to the stored callback. The
 * information string itself is stored as Base64 of XOR-transformed ASCII bytes.
 */
using UnityEngine;
using GameData;
using HuaXue_Data;
using System;

/// <summary>
/// 启动应用程序时调用的各种信息
/// </summary>
public class StartupInfoManager : MonoBehaviour
{
    private const string key = "(*Y(*Y89y&*(Y87978978Y*T&87*&gLIjhbbnmkvkjbvk))";

	public static bool TEST_QUERY_ALWAYS = false;//编辑器调试，true:每次都请求新的

	private static bool startupInfoAvailable = false;
    private static DateTime lastUpdateDate = DateTime.MinValue;
    public delegate void StartupCallback(bool res);
    /// <summary>
    /// Only the latest callback passed to SendStartupInfo is kept.
    /// </summary>
    private static StartupCallback callback;

    public static bool IsStartupInfoAvailable() {
        return startupInfoAvailable;
    }
	
    public static void SendStartupInfo(StartupCallback cb) {
        LoadLocal();
		startupInfoAvailable = false;
		callback = cb;
		
		if (Application.internetReachability == NetworkReachability.NotReachable
			|| (!TEST_QUERY_ALWAYS && Mathf.Abs((float)(DateTime.Now.Date - lastUpdateDate.Date).TotalDays) < 1)) {
			startupInfoAvailable = true;
			callback(false);
		}
    }

    /// <summary>
    /// 启动消息返回处理
    /// </summary>
    /// <param name="res"></param>
    private static void OnStartupInfo(bool res) {
		if (res) {
			SaveLocal();
			startupInfoAvailable = true;
        }
        // The callback is called whether or not the result succeeded.
        if (callback != null) callback(res);
    }

	private static bool LoadLocal() {
		
        string dateStr = PlayerPrefsWrapper.GetString("StartupInfoUpdateDate", "");//启动消息时间
		if (dateStr != "") {
			// The stored value is the text written by SaveLocal, parsed back into a date.
			lastUpdateDate = DateTime.Parse(dateStr);
		} else {
			lastUpdateDate = DateTime.MinValue;
		}
		
		// The return value only says whether cached startup text exists.
		string startupInfoStr = GetStartupInfoString();//获取启动消息
		if (!String.IsNullOrEmpty(startupInfoStr)) {
            return true;
        } else return false;
	}

	private static void SaveLocal() {
        PlayerPrefsWrapper.SetString("StartupInfoUpdateDate", DateTime.Now.Date.ToString());//保存时间
	}

	private static string GetStartupInfoString() {
		
        string startupInfotStr = PlayerPrefsWrapper.GetString("StartupInfo", "");
		if (startupInfotStr != "")
		{
			// Decoding reverses SaveStartupInfoString: Base64 to bytes, then XOR with the key,
			// then ASCII text.
			byte[] data = StringUtil.DecodeFrom64ToByteArray(startupInfotStr);

			byte[] readableData = XOREncryption.Decrypt(data, key);//解密

			string str = System.Text.Encoding.ASCII.GetString(readableData);

			return str;
		}
		return null;
    }

    private static void SaveStartupInfoString(string startupInfoStr) {
        byte[] charStream = System.Text.Encoding.ASCII.GetBytes(startupInfoStr);

        byte[] crypticData = XOREncryption.Encrypt(charStream, key);

        string data = StringUtil.EncodeTo64(crypticData);

        PlayerPrefsWrapper.SetString("StartupInfo", data);

    }
}
