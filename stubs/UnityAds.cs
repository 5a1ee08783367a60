// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service here, a shown ad is logged and ends as nextResult says (finished unless set).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized;
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("[unityads] Initialize: " + gameId);
        }

        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show(ShowOptions options)
        {
            Debug.Log("[unityads] showing a video ad: " + nextResult);
            if (options != null && options.resultCallback != null) options.resultCallback(nextResult);
        }
    }
}
