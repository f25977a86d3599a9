// Plain stand-in for the Prime31 AdMob plug-in for Android: no ad service here. Banners and shown
// interstitials print a line; a requested interstitial "arrives" a few frames later. It never reads
// or sets the no_ads pref.
using System;

namespace Prime31
{
    public enum AdMobAdPlacement { BottomCenter }
    public enum AdMobAndroidAd { smartBanner }

    public static class AdMobAndroidManager
    {
        public static event Action interstitialReceivedAdEvent;
        internal static void Received() => interstitialReceivedAdEvent?.Invoke();
        internal static void Clear() => interstitialReceivedAdEvent = null;
    }

    public static class AdMobAndroid
    {
        static int framesToLoad;
        static bool ready;

        internal static void Reset()
        {
            framesToLoad = 0;
            ready = false;
            AdMobAndroidManager.Clear();
        }

        internal static void Frame()
        {
            if (framesToLoad > 0 && --framesToLoad == 0)
            {
                ready = true;
                Console.WriteLine("AdMob: interstitial loaded");
                AdMobAndroidManager.Received();
            }
        }

        public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) => Console.WriteLine($"AdMob: banner {type} at {placement}");
        public static void hideBanner(bool shouldHide) => Console.WriteLine("AdMob: banner hidden");
        public static bool isInterstitialReady() => ready;

        public static void requestInterstitial(string adUnitId)
        {
            Console.WriteLine("AdMob: interstitial requested");
            if (!ready && framesToLoad == 0) framesToLoad = 5;
        }

        public static void displayInterstitial()
        {
            Console.WriteLine(ready ? "AdMob: interstitial shown" : "AdMob: no interstitial to show");
            ready = false;
        }
    }
}
