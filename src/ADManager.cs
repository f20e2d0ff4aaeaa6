/*
 * Runs the app's ads from one persistent Unity object: init builds the phone-status helper, a
 * hidden AdMob banner, the close-ad dialog and Unity Ads, then a coroutine posts the package name
 * to a config server and, from its reply, replaces or switches off each ad ID and rebuilds the
 * ads. Most methods are static and work through the shared self reference, so init must run before
 * any of them. Update and ShowVideoAD share static timer fields that allow one video at a time and
 * refill that allowance after a random wait.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJson;

public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Endpoint that GetADInfoFromServer posts the package name to.
    /// </summary>
    const string URL = "http://ads-config.example/apps/ads/adIDs.php";

    /// <summary>
    /// Videos allowed before the wait starts; ShowVideoAD lowers it and Update sets it back to 1.
    /// </summary>
    public static int VideoADLeftCount = 1;
    /// <summary>
    /// Game ID passed to Advertisement.Initialize; the server reply may replace it.
    /// </summary>
    public static string videoADID = "YOUR_UNITY_ADS_GAME_ID";

    public static string BannerID = "YOUR_ADMOB_BANNER_UNIT_ID";
    public static string InterstitalID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    /// <summary>
    /// Seconds Update waits before refilling VideoADLeftCount; it starts at 0, so until a video
    /// drains the count, Update refills it on every frame.
    /// </summary>
    static float nextVideoADTime;

    static ADManager self;
    /// <summary>
    /// Reuses an ADManager already in the scene or creates a GameObject carrying one, and
    /// DontDestroyOnLoad keeps it alive across scene loads.
    /// </summary>
    public static ADManager instance
    {
        get
        {
            if (null == self)
            {
                self = FindObjectOfType(typeof(ADManager)) as ADManager;
                if (null == self)
                {
                    self = (new GameObject("ADManager", typeof(ADManager))).GetComponent<ADManager>();
                }
                DontDestroyOnLoad(self);
            }
            return self;
        }
    }

    /// <summary>
    /// Seconds Update has counted since the last refill or ResetVideoAD.
    /// </summary>
    static float videoADTime; 

    PhoneStatus status;
    BannerView banner;
    InterstitialAd interstitial;
    CloseAD closeAD;

    void OnApplicationQuit()
    {
        // Clears the static reference on quit, so a later access to instance searches or creates
        // again.
        self = null;
    }

    public static void init()
    {
        // Must come first, because every Create method below dereferences self.
        self = instance;

        CreatePhoneStatus();
        // Built with the default IDs first; GetADInfoFromServer may rebuild it, and the Unity Ads
        // setup, once the reply arrives.
        CreateBanner();
        CreateCloseAD();
        CreateVideoAD();

        // The interstitial is created only at the end of this coroutine, so LoadInterstitial and
        // ShowInterstitial need it to have finished.
        self.StartCoroutine(self.GetADInfoFromServer());
    }

    IEnumerator GetADInfoFromServer()
    {
        WWWForm form = new WWWForm();
        // The body is one form field, data, holding a JSON object whose id is the package name.
        form.AddField("data", "{\"id\":\"" + PackageManager.PackageName + "\"}");
        // The flags start true, so a network error or a non-zero result still rebuilds all three
        // ads with the IDs already held.
        bool createBanner = true;
        bool createInter = true;
        bool createUnity = true;
        using (WWW www = new WWW(URL, form))
        {
            yield return www;
            if (www.error == null)
            {
                JSONObject json = JSONObject.Parse(www.text);
                // A result of 0 marks a usable reply; any other value leaves every ID as it is.
                if (json.GetNumber("result") == 0)
                {
                    string idStr;

                    idStr = json.GetString("admob_banner");
                    // Either "off" or "0" switches the banner off, and the banner made by init is
                    // then kept with its old ID.
                    if (idStr.Equals("off") || idStr.Equals("0"))
                    {
                        createBanner = false;
                    }
                    else
                    {
                        // The server value replaces the ID that CreateBanner reads.
                        BannerID = idStr;
                    }

                    idStr = json.GetString("admob_inter");
                    if (idStr.Equals("off") || idStr.Equals("0"))
                    {
                        createInter = false;
                    }
                    else
                    {
                        InterstitalID = idStr;
                    }

                    idStr = json.GetString("unity");
                    if (idStr.Equals("off") || idStr.Equals("0"))
                    {
                        createUnity = false;
                    }
                    else
                    {
                        videoADID = idStr;
                    }

                }
            }

            // An empty ID, from the defaults or the reply, skips creating that ad.
            if (createBanner && !string.IsNullOrEmpty(BannerID))
            {
                CreateBanner();
            }

            if (createInter && !string.IsNullOrEmpty(InterstitalID))
            {
                CreateInterstitial();
            }

            if (createUnity && !string.IsNullOrEmpty(videoADID))
            {
                CreateVideoAD();
            }
        }
    }

    void Update()
    {
        // Time.deltaTime is in seconds; after a video drains the count and nextVideoADTime becomes
        // 180, the count returns to 1 once about 180 seconds of frame time have added up.
        videoADTime += Time.deltaTime;
        if (videoADTime >= nextVideoADTime)
        {
            VideoADLeftCount = 1;
            videoADTime = 0;
        }
    }

    public static void CreateVideoAD()
    {
        if (Advertisement.isSupported)
        {

            // Initialize the Ads service:
            Advertisement.allowPrecache = true;
            // The false argument turns test mode off.
            Advertisement.Initialize(videoADID, false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    public static bool IsReadyVideoAD
    {
        get
        {
            // A null placement asks about the default placement.
            return Advertisement.isReady(null);
        }
    }

    public static void ShowVideoAD(Action<ShowResult> callback, bool reduceCount = true , string zoneID = null)
    {

        // The ad is shown before the counter changes; reduceCount false shows it without spending
        // the allowance.
        Advertisement.Show(zoneID, new ShowOptions() { pause = true, resultCallback = callback });
        if (reduceCount)
        {
            VideoADLeftCount--;
        }
        // Clamped at 0 so repeated calls can't go negative; with one left, a show drops it to 0
        // and sets a wait of MathUtil.random(2f, 5f) times 60 seconds, 180 if that returns 3.
        if (VideoADLeftCount <= 0)
        {
            VideoADLeftCount = 0;
            nextVideoADTime = MathUtil.random(2f, 5f) * 60;
        }
    }

    public static void ResetVideoAD()
    {
        // Restarts the wait without touching nextVideoADTime or the count.
        videoADTime = 0;
    }


    #region PhoneStatus
    /// <summary>
    /// Every accessor in this region needs this to have run first, which init does.
    /// </summary>
    public static void CreatePhoneStatus()
    {
        self.status = new PhoneStatus();
    }

    public static string GetAccount()
    {
        return self.status.getAccount();
    }

    public static string GetInternalPath()
    {
        return self.status.getInternalPath();
    }

    public static bool IsRooting()
    {
        return self.status.isRooting();
    }
    #endregion


    #region CloseAD
    public static void CreateCloseAD()
    {
        self.closeAD = new CloseAD();
    }

    /// <summary>
    /// Needs CreateCloseAD first; the callback is handed on to CloseAD.show.
    /// </summary>
    public static void ShowCloseAD(Action onClickExitCloseAD)
    {
        self.closeAD.show(onClickExitCloseAD);
    }
    #endregion

    #region Banner
    public static void CreateBanner()
    {
        // The banner made before (init's, with the default ID) is destroyed before its replacement.
        if (self.banner != null)
        {
            self.banner.Destroy();
        }
        self.banner = new BannerView(BannerID, AdSize.Banner, AdPosition.Top);
		
        // Called when an ad request has successfully loaded.
        self.banner.AdLoaded += self.HandleAdLoaded;
        // Called when an ad request failed to load.
        self.banner.AdFailedToLoad += self.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        self.banner.AdOpened += self.HandleAdOpened;
        // Called when the user is about to return to the app after an ad click.
        self.banner.AdClosing += self.HandleAdClosing;
        // Called when the user returned from the app after an ad click.
        self.banner.AdClosed += self.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        self.banner.AdLeftApplication += self.HandleAdLeftApplication;
		self.banner.LoadAd (self.createAdRequest());
        // The banner loads hidden; ShowBanner is needed to display it.
        self.banner.Hide();
    }

    public static void ShowBanner()
    {
        self.banner.Show();
    }

    public static void HideBanner()
    {
        self.banner.Hide();
    }

    /// <summary>
    /// Shared by the banner and interstitial loads; each call builds a fresh request with the
    /// keyword game and male gender targeting.
    /// </summary>
    AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
			.AddKeyword("game")
            .SetGender(Gender.Male)
            .Build();
    }
    #endregion

    #region Interstitials
    public static void CreateInterstitial()
    {
        self.interstitial = new InterstitialAd(InterstitalID);

        // Called when an ad request has successfully loaded.
        self.interstitial.AdLoaded += self.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        self.interstitial.AdFailedToLoad += self.HandleInterstitialFailedToLoad;
        // Called when an ad is clicked.
        self.interstitial.AdOpened += self.HandleInterstitialOpened;
        // Called when the user is about to return to the app after an ad click.
        self.interstitial.AdClosing += self.HandleInterstitialClosing;
        // Called when the user returned from the app after an ad click.
        self.interstitial.AdClosed += self.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        self.interstitial.AdLeftApplication += self.HandleInterstitialLeftApplication;

        self.interstitial.LoadAd(self.createAdRequest());
    }

    /// <summary>
    /// Requests a new ad into the existing interstitial, for example after one has been shown.
    /// </summary>
    public static void LoadInterstitial()
    {
        self.interstitial.LoadAd(self.createAdRequest());
    }

    public static void ShowInterstitial()
    {
        // If no ad has loaded yet, the call does nothing.
        if (self.interstitial.IsLoaded())
        {
            self.interstitial.Show();
        }
    }
    #endregion

    #region GoogleMobileAds call backs
    /// <summary>
    /// The banner handlers only log; they change no state.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    /// <summary>
    /// Private, yet it can still be subscribed in CreateBanner because that code is inside the
    /// class.
    /// </summary>
    void HandleAdClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }
    #endregion


    #region GoogleMobileAds call backs (Interstitial)
    /// <summary>
    /// The interstitial handlers also only log and change no state.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }
    #endregion
}
