/*
 * Chooses the platform clients for the ad wrappers; both methods always return the Android
 * implementation, passing the given listener to it.
 */
using UnityEngine;

using GoogleMobileAds.Android;
using GoogleMobileAds.Common;

namespace GoogleMobileAds
{
    internal class GoogleMobileAdsClientFactory
    {

        internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(
               IAdListener listener)
        {
            return new AndroidBannerClient(listener);
        }

        internal static IGoogleMobileAdsInterstitialClient GetGoogleMobileAdsInterstitialClient(
               IAdListener listener)
        {
            return new AndroidInterstitialClient(listener);
        }
    }
}
