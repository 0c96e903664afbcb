// Stand-in for the Aldenia SDK object behind AldeniaManager.aldeniaSDK (the company's SDK, not the game's own,
// not to be had here): online, not signed in, no ad shown, CD keys and server prizes refused, no mail; the device
// is on no particular carrier and the game came through no particular store; its log server (the Java class
// com.aldenia.sdk.AldeniaLog) keeps what it is sent in memory and has every log switched on. The SDK's own pages
// (rank, activity, customer service, mail) are not to be had, so opening one shows nothing.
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

        // Carrier checks (which phone company's SIM card the device holds): the stand-in's device is on none of them.

        /// <summary>China Mobile card: no.</summary>
        public bool IsCM() { return false; }

        /// <summary>China Mobile's MM store billing: no.</summary>
        public bool IsCMMM() { return false; }

        /// <summary>China Unicom card: no.</summary>
        public bool IsCU() { return false; }

        /// <summary>The carrier check UILocalData.SkipGiftFreePayment makes before the telecom one: no.</summary>
        public bool IsCX() { return false; }

        // Store checks (which game platform the game was published through): none in particular.

        /// <summary>Published through PPS: no.</summary>
        public bool isPPS() { return false; }

        /// <summary>Published through 4399: no.</summary>
        public bool is4399() { return false; }

        /// <summary>The opening ad: no ad is shown.</summary>
        public void showInitAd() { }

        /// <summary>Asks how many mails are unread. None are, so the count never changes and nothing is announced.</summary>
        public void GetNeverReadMailNum() { }

        /// <summary>Opens the SDK's mail page (type "normal", …): not to be had, nothing is shown.</summary>
        public void showMailDialogT(string type) { }

        /// <summary>Opens one of the SDK's web pages (type "role", "normal", "phoneFare"): not to be had, nothing is shown.</summary>
        public void openOldRank(string id, string type) { }

        /// <summary>Opens the SDK's customer-service page: not to be had, nothing is shown.</summary>
        public void openKefu() { }

        /// <summary>
        /// Asks the server for a prize card (itemId): with onlyCheck whether it would give one, else to send it by
        /// mail. The server is not to be had: it refuses, through the callback.
        /// </summary>
        public void GetCardData(int itemId, Action<bool> onResult, bool onlyCheck)
        {
            onResult(false);
        }

        /// <summary>Sends a CD key to the server to exchange for items: refused, nothing is given.</summary>
        public void getCDKeyData(string cdKey)
        {
            Debug.Log("CD key refused: " + cdKey);
        }
    }
}
