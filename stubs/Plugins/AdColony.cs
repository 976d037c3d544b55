// Stands in for the AdColony SDK 3.x (AdColony): every interstitial loads, shows nothing and is watched to the end.
using System;
using Plugins;

namespace AdColony
{
    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions options, params string[] zoneIds) { }

        /// <summary>
        /// The load callback fires synchronously, before this call returns; the AdColony SDK
        /// reports a loaded interstitial later, asynchronously.
        /// </summary>
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            OnRequestInterstitial?.Invoke(new InterstitialAd { zoneId = zoneId });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            NextFrame.Run(() => OnRewardGranted?.Invoke(ad.zoneId, true, "reward", 1));
        }
    }

    public class AppOptions { }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class InterstitialAd
    {
        internal string zoneId;
    }
}
