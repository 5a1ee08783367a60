// Stand-ins for the game's Android plugins reached through AndroidJavaClass: each call is logged.
using System.Collections.Generic;
using UnityEngine;

namespace com.example.passmsg
{
    public static class MainActivity
    {
        public static bool interstitialLoaded;
        public static string referrer = string.Empty;
        public static List<string> installed = new List<string>();

        internal static void Reset()
        {
            interstitialLoaded = false;
            referrer = string.Empty;
            installed.Clear();
        }

        static void Log(string call)
        {
            Debug.Log("[android] " + call);
        }

        public static void sendGmail(string subject, string text, string to)
        {
            Log("sendGmail to " + to + ": " + subject + ": " + text);
        }

        public static void SetIDsToJar(string adMobID, string gameName)
        {
            Log("SetIDsToJar: " + adMobID + ", " + gameName);
        }

        public static void LOADADMOB()
        {
            interstitialLoaded = true;
            Log("LOADADMOB: interstitial loaded");
        }

        public static string SHOWADMOB()
        {
            Log("SHOWADMOB: " + (interstitialLoaded ? "showing the interstitial" : "none loaded"));
            bool shown = interstitialLoaded;
            interstitialLoaded = false;
            return shown ? "shown" : "no";
        }

        public static void SHOWRATING(string message)
        {
            Log("SHOWRATING: " + message);
        }

        public static string getVersionName()
        {
            return "1.0";
        }

        public static string getReferrernow()
        {
            return referrer;
        }

        public static void showUnityMsg(string message)
        {
            Log("showUnityMsg: " + message);
        }

        public static void shareWhatsapp(string message)
        {
            Log("shareWhatsapp: " + message);
        }

        public static void shareTwitter(string message)
        {
            Log("shareTwitter: " + message);
        }

        public static void shareFBMessenger(string message)
        {
            Log("shareFBMessenger: " + message);
        }

        public static void showPromoCode(string message, string code)
        {
            Log("showPromoCode: " + message + ", " + code);
        }

        public static string isInstalled(string packageID)
        {
            return installed.Contains(packageID) ? "true" : "false";
        }

        public static void SHOWPOPUP(string message, string yesButton, string cancelButton, string title)
        {
            Log("SHOWPOPUP: " + title + ": " + message + " [" + yesButton + "] [" + cancelButton + "]");
        }

        public static void SHOWPOPUP(string message, string yesButton, string cancelButton, string title, string id)
        {
            Log("SHOWPOPUP " + id + ": " + title + ": " + message + " [" + yesButton + "] [" + cancelButton + "]");
        }
    }
}

namespace com.bribevia.moregames
{
    public static class webViewClass
    {
        public static void WhatsAppShare(string message)
        {
            Debug.Log("[moregames] WhatsAppShare: " + message);
        }

        public static void shareTwitter(string message)
        {
            Debug.Log("[moregames] shareTwitter: " + message);
        }

        public static void shareFBMessenger(string message)
        {
            Debug.Log("[moregames] shareFBMessenger: " + message);
        }
    }
}
