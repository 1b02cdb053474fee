// Stand-in for Unity's ads service (not the service): no ad network is reached. After Initialize an
// ad is always ready; showing one prints a line and reports it watched to the caller's callback.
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
        static bool initialized;
        public static bool isShowing => false;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId = null) => initialized;
        public static void Show() => Show(null, null);
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (initialized) Debug.Log(showOptions == null ? "Ad shown: interstitial" : "Ad shown: rewarded");
            showOptions?.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
