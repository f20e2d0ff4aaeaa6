/*
 * Tests how a UIWindow shows, closes, refuses to close and takes parameters, and how a show button
 * opens it. Each test calls Root, which builds a fresh UI root with a Shop window and its
 * TextMeshPro title and resets audio through Fresh.Start. Root stores the window in a static field
 * that the tests then use.
 */
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;
using Xunit;

public class WindowTests
{
    /// <summary>
    /// A window whose onHide answer decides whether a hide goes through; it stays open until a test
    /// sets mayClose.
    /// </summary>
    class StickyWindow : UIWindow
    {
        public bool mayClose;
        protected override bool onHide() => mayClose;
    }

    /// <summary>
    /// Every test shares this field and Root replaces it, so each test must call Root before
    /// touching it.
    /// </summary>
    static StickyWindow window;

    static GameObject Root()
    {
        Fresh.Start(typeof(Audio));
        GameObject root = Scene.Object("UI");
        GameObject shop = Scene.Object("Shop", root);
        window = shop.AddComponent<StickyWindow>();
        window.title = Scene.Object("Title", shop).AddComponent<TextMeshPro>();
        window.title.gameObject.SetActive(true);
        root.AddComponent<UI>();
        root.SetActive(true);
        return root;
    }

    [Fact]
    public void A_window_scales_in_when_shown_and_closes_on_escape_with_the_cancel_sound()
    {
        Root();
        UIWindow shown = null;
        window.OnShow += w => shown = w;
        window.show();
        Assert.Same(window, shown);
        Assert.True(window.gameObject.activeInHierarchy);
        // A shown window starts at a scale of 1.1, is between sizes after 0.2 seconds and settles
        // at 1 after 0.4 seconds.
        Assert.Equal(1.1f, window.transform.localScale.x, 3);
        Engine.Run(0.2f);
        Assert.NotEqual(1.1f, window.transform.localScale.x, 3);
        Engine.Run(0.2f);
        Assert.Equal(1f, window.transform.localScale.x, 3);

        bool closed = false;
        window.OnClose = () => closed = true;
        window.mayClose = true;
        // Escape hides the top window, plays the Cancel sound and leaves no top window.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame(1 / 60f);
        Assert.True(closed);
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal("Cancel", MasterAudio.Played[MasterAudio.Played.Count - 1].name);
        Assert.Null(UI.TopWindow);
    }

    [Fact]
    public void OnHide_can_keep_a_window_open()
    {
        Root();
        window.show();
        bool closed = false;
        window.OnClose = () => closed = true;
        // mayClose is still false, so the hide is refused, OnClose never runs and the window stays
        // on top.
        window.hide();
        Assert.True(window.gameObject.activeSelf);
        Assert.False(closed);
        Assert.Same(window, UI.TopWindow);
    }

    [Fact]
    public void Params_come_in_pairs()
    {
        Root();
        window.setParams("Title", "Shop");
        Assert.Equal("Shop", window.title.text);
        // An odd number of arguments prints an error and leaves the title as it was.
        Assert.Contains("Error: Args's count must be even", Scene.Printed(() => window.setParams("Title")));
        Assert.Equal("Shop", window.title.text);
    }

    [Fact]
    public void A_show_button_shows_its_window_by_name_with_its_sound()
    {
        GameObject root = Root();
        GameObject go = Scene.Object("ShopButton", root);
        UIShowButton button = go.AddComponent<UIShowButton>();
        button.target = window;
        button.audioName = "Button";
        // The tk2dUIItem is already on the object after UIShowButton is added, and a click sends
        // onClick to that object.
        tk2dUIItem item = go.GetComponent<tk2dUIItem>();
        item.sendMessageTarget = go;
        item.SendMessageOnClickMethodName = "onClick";
        go.SetActive(true);

        item.SimulateClick();

        Assert.True(window.gameObject.activeInHierarchy);
        Assert.Same(window, UI.TopWindow);
        Assert.Equal("Button", MasterAudio.Played[MasterAudio.Played.Count - 1].name);
    }
}
