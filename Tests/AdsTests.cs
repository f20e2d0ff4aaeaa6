/*
 * Drives the ad manager against a local HTTP server and records which Java ad objects get created
 * and what calls they receive. The server is built from an ids.json reply file and a log file.
 * Served sets up one test's world: a fresh game, the server, HTTP_PROXY aimed at it, an empty
 * record of Java objects and captured console output, and Dispose undoes it. Each test then calls
 * ADManager.init and lets three frames pass for the reply. It then compares the recorded calls and
 * counts console lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The server stand-in on a free port for one test, with HTTP_PROXY pointing at it and the console captured.</summary>
sealed class Served : IDisposable
{
    public readonly Server server;
    public readonly StringWriter console = new StringWriter();
    /// <summary>
    /// Read when the object is made, before the constructor swaps in the capture, so Dispose puts
    /// back the writer the test started with.
    /// </summary>
    readonly TextWriter oldOut = Console.Out;

    public Served(string idsJson, bool stopped = false)
    {
        // Fresh.Game resets every game class's static state, so ids kept by an earlier test cannot
        // carry over.
        string folder = Fresh.Game();
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "ids.json"), idsJson);
        server = new Server(Path.Combine(folder, "ids.json"), Path.Combine(folder, "weblog.txt"));
        // Port 0 lets a free port be picked; server.Port then reports it for the proxy address.
        server.Start(0);
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Port);
        if (stopped) server.Stop(); // a closed port: a network error
        // Emptied so that Java() below sees only the objects this test creates.
        AndroidJavaObject.Created.Clear();
        Console.SetOut(console);
    }

    public void Dispose()
    {
        Console.SetOut(oldOut);
        Environment.SetEnvironmentVariable("HTTP_PROXY", null);
        server.Stop();
    }
}

public class AdsTests
{
    const string Ids = "{\"com.example.game\":{\"admob_banner\":\"B1\",\"admob_inter\":\"I1\",\"unity\":\"U1\"}}";

    static List<AndroidJavaObject> Java(string name) => AndroidJavaObject.Created.Where(o => o.className == "com.google.unity.ads." + name).ToList();
    /// <summary>
    /// A call becomes its name plus its first argument when that argument is a string: a create
    /// with "B1" reads "create B1", and a loadAd with no arguments reads just "loadAd".
    /// </summary>
    static string[] Calls(AndroidJavaObject o) => o.Calls.Select(c => c.Key + (c.Value.Length > 0 && c.Value[0] is string s ? " " + s : "")).ToArray();
    /// <summary>
    /// Counts captured lines that contain the text, not repeats within one line.
    /// </summary>
    static int Count(Served s, string text) => s.console.ToString().Split('\n').Count(l => l.Contains(text));

    [Fact]
    public void ADManager_init_takes_the_servers_ids_and_runs_banner_interstitial_video_closeAD_and_phone()
    {
        using Served s = new Served(Ids);
        ADManager.init();
        // Before any reply arrives, init already makes a banner with the default id, and no
        // interstitial yet.
        Assert.Equal(new[] { "create YOUR_ADMOB_BANNER_UNIT_ID", "loadAd", "hide" }, Calls(Java("Banner")[0]));
        Assert.Empty(Java("Interstitial"));
        // Three frames give the reply time to be applied; after them the checked banner is the
        // second one, made with the served id.
        for (int i = 0; i < 3; i++) Engine.Frame(1 / 60f);

        Assert.Equal(("B1", "I1", "U1"), (ADManager.BannerID, ADManager.InterstitalID, ADManager.videoADID));
        AndroidJavaObject banner = Java("Banner")[1], inter = Java("Interstitial").Single();
        Assert.Equal(new[] { "create B1", "loadAd", "hide" }, Calls(banner));
        Assert.Equal(new[] { "create I1", "loadAd" }, Calls(inter));
        Assert.Equal(2, Count(s, "HandleAdLoaded event received"));
        Assert.Equal(1, Count(s, "Unity Ads initialised with U1"));

        ADManager.ShowBanner();
        ADManager.HideBanner();
        Assert.Equal(new[] { "show", "hide" }, Calls(banner).Skip(3));
        ADManager.ShowInterstitial();
        ADManager.ShowInterstitial(); // shown once: not loaded again yet
        ADManager.LoadInterstitial();
        ADManager.ShowInterstitial();
        // The first two calls of the interstitial are create and loadAd, skipped so only the shows
        // and the reload are compared.
        Assert.Equal(new[] { "show", "loadAd", "show" }, Calls(inter).Skip(2));
        Assert.Equal(2, Count(s, "HandleInterstitialClosed event received"));

        ShowResult? shown = null;
        Assert.True(ADManager.IsReadyVideoAD);
        ADManager.ShowVideoAD(r => shown = r);
        // The callback runs before ShowVideoAD returns, with Finished.
        Assert.Equal((ShowResult?)ShowResult.Finished, shown);
        Assert.Equal(0, ADManager.VideoADLeftCount);
        // One 100-second frame is not enough to bring a video back; 300 seconds in all is, so the
        // wait lies between the two.
        Engine.Frame(100);
        Assert.Equal(0, ADManager.VideoADLeftCount);
        Engine.Frame(200);
        Assert.Equal(1, ADManager.VideoADLeftCount);

        bool exited = false;
        ADManager.ShowCloseAD(() => exited = true);
        AndroidJavaObject closeAD = Java("CloseAD").Single();
        Assert.Equal(new[] { "show" }, Calls(closeAD));
        ((AndroidJavaProxy)closeAD.args[0]).Invoke("onClickExit", null);
        Assert.True(exited);

        // The phone-status object's first constructor argument receives the callbacks; each value
        // sent to it is read back through ADManager.
        AndroidJavaProxy phone = (AndroidJavaProxy)Java("PhoneStatus").Single().args[0];
        phone.Invoke("onGetAccount", new object[] { "player@example.com" });
        phone.Invoke("onGetInternalPath", new object[] { "/data/game" });
        phone.Invoke("onIsRooting", new object[] { true });
        Assert.Equal(("player@example.com", "/data/game", true), (ADManager.GetAccount(), ADManager.GetInternalPath(), ADManager.IsRooting()));
    }

    [Fact]
    public void A_reply_of_off_or_0_leaves_that_slot_uncreated()
    {
        using Served s = new Served("{\"com.example.game\":{\"admob_banner\":\"off\",\"admob_inter\":\"0\",\"unity\":\"0\"}}");
        ADManager.init();
        for (int i = 0; i < 3; i++) Engine.Frame(1 / 60f);

        Assert.Single(Java("Banner"));
        Assert.Empty(Java("Interstitial"));
        Assert.Equal(1, Count(s, "Unity Ads initialised with"));
        Assert.Equal("YOUR_ADMOB_BANNER_UNIT_ID", ADManager.BannerID);
    }

    [Theory]
    [InlineData(false)] // the package is unknown: a nonzero result
    [InlineData(true)]  // nothing listens: a network error
    public void A_nonzero_result_or_a_network_error_still_creates_every_slot_with_its_current_id(bool networkError)
    {
        using Served s = new Served("{\"com.other.game\":{\"admob_banner\":\"B1\",\"admob_inter\":\"I1\",\"unity\":\"U1\"}}", networkError);
        ADManager.init();
        for (int i = 0; i < 3; i++) Engine.Frame(1 / 60f);

        // Either way creation runs a second time with the defaults: two default banners, one
        // default interstitial, and Unity Ads started twice with the default id.
        Assert.Equal(new[] { "create YOUR_ADMOB_BANNER_UNIT_ID", "create YOUR_ADMOB_BANNER_UNIT_ID" }, Java("Banner").Select(b => Calls(b)[0]));
        Assert.Equal("create YOUR_ADMOB_INTERSTITIAL_UNIT_ID", Calls(Java("Interstitial").Single())[0]);
        Assert.Equal(2, Count(s, "Unity Ads initialised with YOUR_UNITY_ADS_GAME_ID"));
    }
}
