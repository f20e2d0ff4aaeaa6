// Stand-in for the Google Mobile Ads plug-in's API (GoogleMobileAds.Api), an ad service: banner and
// interstitial ads raise the plug-in's events as their clients report them.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }
    public enum Gender { Male }

    public class AdSize
    {
        public readonly int width, height;
        public AdSize(int width, int height) { this.width = width; this.height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
    }

    public class AdRequest
    {
        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            /// <summary>
            /// Both builder methods ignore their argument and Build returns an empty request,
            /// unlike the plug-in, whose builder records keywords and gender for targeting.
            /// </summary>
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public AdRequest Build() => request;
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    /// <summary>Raises the plug-in's events for the ad it listens to.</summary>
    public abstract class AdEvents : IAdListener
    {
        /// <summary>
        /// AdLeftApplication is never raised here, since IAdListener has no call for it, while the
        /// plug-in raises it when a tap on the ad leaves the app.
        /// </summary>
        public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        void IAdListener.FireAdLoaded() { AdLoaded?.Invoke(this, EventArgs.Empty); }
        void IAdListener.FireAdFailedToLoad(string message) { AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }); }
        void IAdListener.FireAdOpened() { AdOpened?.Invoke(this, EventArgs.Empty); }
        void IAdListener.FireAdClosing() { AdClosing?.Invoke(this, EventArgs.Empty); }
        void IAdListener.FireAdClosed() { AdClosed?.Invoke(this, EventArgs.Empty); }
    }

    public class BannerView : AdEvents
    {
        readonly IGoogleMobileAdsBannerClient client;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) { client.LoadAd(request); }
        public void Show() { client.ShowBannerView(); }
        public void Hide() { client.HideBannerView(); }
        public void Destroy() { client.DestroyBannerView(); }
    }

    public class InterstitialAd : AdEvents
    {
        readonly IGoogleMobileAdsInterstitialClient client;

        public InterstitialAd(string adUnitId)
        {
            client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) { client.LoadAd(request); }
        public bool IsLoaded() => client.IsLoaded();
        public void Show() { client.ShowInterstitial(); }
    }
}
