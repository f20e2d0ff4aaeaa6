// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements), an ad service: ready once initialised with a
// non-empty game id; Show reports Finished unless a test sets another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;

        public static bool isSupported => true;
        public static bool allowPrecache;
        /// <summary>What the next shown ad reports; only a test sets another value.</summary>
        public static ShowResult nextResult = ShowResult.Finished;

        public static void Initialize(string appId, bool testMode = false)
        {
            gameId = appId;
            Debug.Log("Unity Ads initialised with " + appId);
        }

        public static bool isReady(string zoneId = null) => !string.IsNullOrEmpty(gameId);

        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            ShowResult result = isReady(zoneId) ? nextResult : ShowResult.Failed;
            Debug.Log("Unity Ads shown: " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
