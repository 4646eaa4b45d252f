// Stand-in of Unity Ads (UnityEngine.Advertisements), the ad service: ready once initialized while no ad is showing;
// Show records the ad and calls its result callback with Finished on a later frame, never inside Show.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; internal set; }

        internal static bool isShowing;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && !isShowing;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            isShowing = true;
            Engine.Record("ad: " + placementId);
            Engine.Later(() =>
            {
                isShowing = false;
                showOptions.resultCallback?.Invoke(ShowResult.Finished);
            });
        }
    }
}
