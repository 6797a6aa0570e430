/*
 * Stand-in for the ad network's plug-in (UnityEngine.Advertisements): no ads are served here. Once
 * initialized, a rewarded video is always ready, and showing one prints that it plays and reports
 * it as watched to the end.
 */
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
        static bool initialized;

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement: the video " + placementId + " plays to the end");
            if (options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
