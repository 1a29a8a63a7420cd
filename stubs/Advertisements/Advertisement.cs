// Stand-in for UnityEngine.Advertisements (Unity Ads service, not available here): no ad is shown;
// a shown ad reports Finished at once, unless a test set NextResult for the next show.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static string s_GameId;

        static Advertisement() { Host.Resetting += Reset; }

        static void Reset()
        {
            s_GameId = null;
            isInitialized = false;
            NextResult = null;
        }

        public static bool isInitialized { get; private set; }

        /// <summary>Stand-in member for tests: the result of the next Show only, then cleared.</summary>
        public static ShowResult? NextResult { get; set; }

        public static void Initialize(string gameId, bool testMode)
        {
            s_GameId = gameId;
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && !string.IsNullOrEmpty(s_GameId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            var result = NextResult ?? ShowResult.Finished;
            NextResult = null;
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }
    }
}
