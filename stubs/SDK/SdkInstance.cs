// Stand-in for the channel SDK object behind SDKManager.instance.sdkInstance (a sign-in, ad and billing-report
// service, not to be had here): never signed in, no ad shown; what it is told is kept in memory.
using System.Collections.Generic;

namespace ChannelSDK
{
    public class SdkInstance
    {
        public readonly List<string> calls = new List<string>();
        public bool loggedIn { get { return false; } }

        /// <summary>Reports a charge to the channel (the charge itself goes through the billing service).</summary>
        public void pay(int money, int count, string desc, int n) { calls.Add("pay " + money + " " + count + " " + desc + " " + n); }
    }
}
