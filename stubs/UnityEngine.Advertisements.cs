// A stand-in for Unity Ads (UnityEngine.Advertisements), not the real service: no ad is shown,
// and every ad ends with the result that the stand-in holds.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Finished, unless a test sets another.
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady()
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions.resultCallback(result);
        }
    }
}
