// Stand-in for Unity Ads, an ad service that is not rebuilt: no ad network can be reached here,
// so no ad is ever ready and a Show reports Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return false;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions.resultCallback(ShowResult.Failed);
        }
    }
}
