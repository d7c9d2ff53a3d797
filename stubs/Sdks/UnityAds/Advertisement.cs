// Stand-in for Unity Ads, UnityEngine.Advertisements (an ad network: plain, see README). After
// Initialize every placement is ready; Show plays nothing and reports at once how the ad ended:
// Finished, i.e. a rewarded ad was watched to the end and an interstitial was closed, unless a test
// sets another answer through StandInAds (the stand-in's own control, not a Unity API).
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
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Unity Ads stand-in: initialised" + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && StandInAds.Ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady(placementId) ? StandInAds.Result : ShowResult.Failed;
            Debug.Log("Unity Ads stand-in: ad '" + placementId + "' shown, " + result);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(result);
        }
    }

    /// <summary>The stand-in's own control: whether ads are ready and how a shown ad ends.</summary>
    public static class StandInAds
    {
        public static bool Ready = true;
        public static ShowResult Result = ShowResult.Finished;
    }
}
