// Stand-in for the Google Mobile Ads plug-in's Android clients (GoogleMobileAds.Android), with no device:
// the Java ad view's calls are recorded, and the device's answers come back through the listener proxy
// (an ad loads when its unit id is set; a shown interstitial opens and closes).
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    /// <summary>The Java listener interface: the device calls these methods by name.</summary>
    internal abstract class AndroidAdClient : AndroidJavaProxy
    {
        protected readonly IAdListener listener;
        protected AndroidJavaObject ad;
        protected string adUnitId;

        protected AndroidAdClient(IAdListener listener) : base("com.google.unity.ads.UnityAdListener")
        {
            this.listener = listener;
        }

        public void LoadAd(AdRequest request)
        {
            ad.Call("loadAd", request);
            if (string.IsNullOrEmpty(adUnitId)) Invoke("onAdFailedToLoad", new object[] { "No ad unit id" });
            else Invoke("onAdLoaded", null);
        }

        protected virtual void onAdLoaded() { listener.FireAdLoaded(); }
        void onAdFailedToLoad(string errorReason) { listener.FireAdFailedToLoad(errorReason); }
        protected virtual void onAdOpened() { listener.FireAdOpened(); }
        void onAdClosing() { listener.FireAdClosing(); }
        void onAdClosed() { listener.FireAdClosed(); }
    }

    internal class AndroidBannerClient : AndroidAdClient, IGoogleMobileAdsBannerClient
    {
        public AndroidBannerClient(IAdListener listener) : base(listener) { }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            ad = new AndroidJavaObject("com.google.unity.ads.Banner", this);
            ad.Call("create", adUnitId, adSize.width, adSize.height, (int)position);
        }

        public void ShowBannerView() { ad.Call("show"); }
        public void HideBannerView() { ad.Call("hide"); }
        public void DestroyBannerView() { ad.Call("destroy"); }
    }

    internal class AndroidInterstitialClient : AndroidAdClient, IGoogleMobileAdsInterstitialClient
    {
        bool loaded;

        public AndroidInterstitialClient(IAdListener listener) : base(listener) { }

        public void CreateInterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            ad = new AndroidJavaObject("com.google.unity.ads.Interstitial", this);
            ad.Call("create", adUnitId);
        }

        public bool IsLoaded() => loaded;

        /// <summary>Shows once: the ad opens, the user closes it, and it must be loaded again.</summary>
        public void ShowInterstitial()
        {
            ad.Call("show");
            Invoke("onAdOpened", null);
            Invoke("onAdClosing", null);
            Invoke("onAdClosed", null);
        }

        protected override void onAdLoaded() { loaded = true; base.onAdLoaded(); }
        protected override void onAdOpened() { loaded = false; base.onAdOpened(); }
    }
}
