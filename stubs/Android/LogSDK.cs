// Stand-ins for the Java log services (not to be had here): com.letang.logsdk.LogSDK (install steps) and the
// Aldenia SDK's log class. Their log servers keep what they are sent in memory.
using System.Collections.Generic;

namespace Java
{
    public static class LogSDK
    {
        public static readonly List<string> sent = new List<string>();

        public static void sendLog(object activity, int step, int appId) { sent.Add(appId + ":" + step); }
    }

    public static class AldeniaLog
    {
        public static readonly List<string> sent = new List<string>();

        public static void addRechargeLogT(string json, string extra) { sent.Add(json); }
    }
}
