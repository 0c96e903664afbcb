// Stand-in for the Java billing service com.aldenia.PaymentSdkV2.PaymentJoy (a billing service is not rebuilt
// here): a charge answers unpaid, through the game's JavaInterface.handleResult; only a test's own call to
// AnswerNextChargePaid makes the next charge answer paid.
using System.Collections.Generic;

namespace Java
{
    public static class PaymentJoy
    {
        /// <summary>The object the answers are sent to, as the Java side is built with.</summary>
        public const string ResultObject = "JavaInterface";
        public const string ResultFailed = "0";
        public const string ResultPaid = "1";

        static bool answerPaid;

        /// <summary>The charges asked for, in order.</summary>
        public static readonly List<int> charges = new List<int>();

        /// <summary>For tests only: the next charge answers paid.</summary>
        public static void AnswerNextChargePaid() { answerPaid = true; }

        public static void onCreate(object activity) { }

        public static void doCharge(int chargeId)
        {
            charges.Add(chargeId);
            string result = answerPaid ? ResultPaid : ResultFailed;
            answerPaid = false;
            UnityPlayer.UnitySendMessage(ResultObject, "handleResult", result);
        }

        public static string getprice() { return "30"; }
        public static bool isCMuser() { return false; }
        public static bool isCT() { return false; }
        public static bool IsHaveInternet(object activity) { return true; }
        public static void pause(object activity) { }
        public static void exitGame(object activity) { }
        public static bool haveMoreGame() { return false; }
        public static void startMoreGame(object activity) { }
        public static bool isMusicon() { return true; }
        public static string getaboutstr() { return ""; }
        public static string gethelpstr() { return "帮助 (计费服务替身)"; }
    }
}
