// Stand-in for the Tapdaq ad network: no ads are fetched or shown. A load answers at once that an
// ad is available, or not while noInventory is on (only the host or a test sets it); a show reports
// the ad displayed, then validated if rewarded, then closed. Textures are blank placeholders.
using System;
using UnityEngine;

namespace Tapdaq
{
    public enum TDNativeAdType { Content }

    public class TDAdEvent
    {
        public string adType, tag, message;

        public override string ToString() { return adType + " " + tag; }
    }

    public class TDVideoReward
    {
    }

    public class TDNativeAd
    {
        public Texture2D texture = new Texture2D { name = "NativeAd" };

        public void LoadTexture(Action<TDNativeAd> onLoaded) { onLoaded(this); }
    }

    public static class TDCallbacks
    {
        public static event Action TapdaqConfigLoaded;
        public static event Action<TDAdEvent> AdAvailable, AdNotAvailable, AdError, AdDidDisplay, AdClicked, AdClosed;
        public static event Action<TDVideoReward> RewardVideoValidated;

        internal static void ConfigLoaded() { TapdaqConfigLoaded?.Invoke(); }

        internal static void Loaded(string adType, string tag)
        {
            (AdManager.noInventory ? AdNotAvailable : AdAvailable)?.Invoke(new TDAdEvent { adType = adType, tag = tag });
        }

        internal static void Shown(string adType, string tag, bool rewarded)
        {
            var e = new TDAdEvent { adType = adType, tag = tag };
            AdDidDisplay?.Invoke(e);
            if (rewarded)
            {
                RewardVideoValidated?.Invoke(new TDVideoReward());
            }
            AdClosed?.Invoke(e);
        }
    }

    public static class AdManager
    {
        /// <summary>While on, every load reports that the network has no ad to give.</summary>
        public static bool noInventory;

        public static void Init() { TDCallbacks.ConfigLoaded(); }

        public static void LoadNativeAdvertForTag(string tag, TDNativeAdType type) { TDCallbacks.Loaded("NATIVE_AD", tag); }

        public static TDNativeAd GetNativeAd(TDNativeAdType type, string tag) { return new TDNativeAd(); }

        public static void LoadVideoWithTag(string tag) { TDCallbacks.Loaded("VIDEO", tag); }

        public static void ShowVideo(string tag) { TDCallbacks.Shown("VIDEO", tag, false); }

        public static void LoadRewardedVideoWithTag(string tag) { TDCallbacks.Loaded("REWARD_AD", tag); }

        public static void ShowRewardVideo(string tag) { TDCallbacks.Shown("REWARD_AD", tag, true); }

        public static void ShowInterstitial(string tag) { TDCallbacks.Shown("INTERSTITIAL", tag, false); }

        public static void SendNativeImpression(TDNativeAd ad) { Debug.Log("Tapdaq stand-in: native impression sent"); }

        public static void SendNativeClick(TDNativeAd ad) { Debug.Log("Tapdaq stand-in: native click sent"); }
    }
}
