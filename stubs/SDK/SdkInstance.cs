// Stand-in for the channel SDK object behind SDKManager.instance.sdkInstance (a sign-in, ad and billing-report
// service, not to be had here): never signed in, no ad shown; what it is told is kept in memory. Exiting through it
// ends the game at once (the channel's "exit?" dialog is not to be had).
using System.Collections.Generic;
using UnityEngine;

namespace ChannelSDK
{
    public class SdkInstance
    {
        public readonly List<string> calls = new List<string>();
        public bool loggedIn { get { return false; } }

        /// <summary>Reports a charge to the channel (the charge itself goes through the billing service).</summary>
        public void pay(int money, int count, string desc, int n) { calls.Add("pay " + money + " " + count + " " + desc + " " + n); }

        /// <summary>Sign-in: the channel's account service is not to be had, so the user stays signed out.</summary>
        public void Login() { calls.Add("Login"); }

        /// <summary>The channel's ad: none is shown.</summary>
        public void ShowAD() { calls.Add("ShowAD"); }

        /// <summary>Shows or hides the channel's notice banner: there is none to show.</summary>
        public void ShowInitBanner(bool isShow) { calls.Add("ShowInitBanner " + isShow); }

        /// <summary>Tells the channel the game is paused (it would show its pause ad): none is shown.</summary>
        public void OnGamePause() { calls.Add("OnGamePause"); }

        /// <summary>The player leaves the game (main menu's back button): the game quits.</summary>
        public void ExitGame()
        {
            calls.Add("ExitGame");
            Application.Quit();
        }
    }
}
