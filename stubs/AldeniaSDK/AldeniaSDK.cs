// Stand-in for the Aldenia SDK object behind AldeniaManager.aldeniaSDK (the company's SDK, not the game's own,
// not to be had here): online, not signed in, no ad shown, CD keys refused; its log server (the Java class
// com.aldenia.sdk.AldeniaLog) keeps what it is sent in memory and has every log switched on.
using System;
using UnityEngine;

namespace Aldenia
{
    public class AldeniaSDK
    {
        /// <summary>The log server's switches, one per log id (1 = on).</summary>
        public int[] logFlags = { 1, 1, 1, 1, 1, 1, 1 };

        public bool IsHaveInternet { get { return true; } }

        /// <summary>The user's id: not signed in, the SDK knows the user by the device.</summary>
        public string getUid() { return SystemInfo.deviceUniqueIdentifier; }

        public AndroidJavaClass GetSDKJavaClass() { return new AndroidJavaClass("com.aldenia.sdk.AldeniaLog"); }

        /// <summary>Asks the log server which logs are on; it answers with its switches.</summary>
        public void initLogFlag(Action<string> onResult)
        {
            onResult("{'status':1,'data':[" + string.Join(",", logFlags) + "]}");
        }
    }
}
