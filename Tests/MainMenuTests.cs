/*
 * Builds the game's scene as the program starts it, runs it for half a second, then drives the
 * main menu. Input comes through simulated clicks, key presses and touches, and the asserts read
 * slot texts, window state and ad calls. Fresh.Game or Fresh.Restart reset the saved data between
 * steps.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The example's scene, started as the program starts it.</summary>
public class MainMenuTests
{
    /// <summary>
    /// Per-package ad IDs served to the game; the banner entry "B1" must become ADManager.BannerID.
    /// </summary>
    const string Ids = "{\"com.example.game\":{\"admob_banner\":\"B1\",\"admob_inter\":\"I1\",\"unity\":\"U1\"}}";

    static void Boot()
    {
        GameScene.Build();
        Engine.Run(0.5f);
    }

    static string SlotText(int index) => GameScene.Find<UIScrollItem>("Slot" + index).transform.Find("Text").GetComponent<TextMeshPro>().text;

    static void Click(string name) => GameScene.Find<tk2dUIItem>(name).SimulateClick();

    /// <summary>
    /// 0.1 s after the press lets the UI act on it.
    /// </summary>
    static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Run(0.1f);
    }

    [Fact]
    public void The_game_starts_with_ads_the_run_log_and_the_saved_characters_on_the_main_menu()
    {
        using Served s = new Served(Ids);
        // The character is saved and the statics reset, so the menu must read it back from
        // storage.
        Character.CreateCharacter(Unit.Species.Human, Unit.Class.Wizard);
        Character.Save();
        DB.Save();
        Fresh.Restart(typeof(Character), typeof(CharacterInfo), typeof(DB));

        Boot();

        Assert.IsType<UIMain>(UI.TopWindow);
        Assert.Equal("Human Wizard Lv.1", SlotText(0));
        Assert.Equal("Empty", SlotText(1));
        Assert.Equal("B1", ADManager.BannerID);
        Assert.Contains("\"action\":\"Run\"", File.ReadAllText(s.server.LogPath));
        Assert.False(UI.Find<UITop>().gameObject.activeSelf);
        Assert.False(UI.Find<UIJoystick>().gameObject.activeSelf);
    }

    [Fact]
    public void The_empty_slot_creates_a_character_through_the_species_and_class_pages()
    {
        Fresh.Game();
        Boot();
        Click("Slot0");
        UICreateCharacter create = UI.Find<UICreateCharacter>();
        Assert.Same(create, UI.TopWindow);
        Assert.Equal("Choose a species", create.title.text);
        // The species page lays its grid 0.85 apart, the class page 0.4; Escape steps back one
        // page, then closes.
        Assert.Equal(0.85f, create.grid.spacing.x);

        Click("Orc");
        Assert.Equal("Choose a class", create.title.text);
        Assert.Equal(0.4f, create.grid.spacing.x);
        Assert.True(GameScene.Find<tk2dUIItem>("Warrior") != null);
        Key(KeyCode.Escape);
        Assert.Equal(UISpeciesList.Step.Specie, create.list.step);
        Key(KeyCode.Escape);
        Assert.False(create.gameObject.activeSelf);

        Click("Slot0");
        Click("Orc");
        Click("Warrior");
        Assert.False(create.gameObject.activeSelf);
        Assert.Equal("Orc Warrior Lv.1", SlotText(0));
        Assert.Equal("Empty", SlotText(1));
        // Reloading after a restart shows the new Warrior was saved.
        Fresh.Restart(typeof(Character), typeof(CharacterInfo), typeof(DB));
        CharacterInfo.Init();
        Assert.Equal((int)Unit.Class.Warrior, Character.Get(0).Class);
    }

    [Fact]
    public void A_filled_slot_opens_the_room_and_its_remove_button_removes_the_character()
    {
        Fresh.Game();
        Boot();
        Character.CreateCharacter(Unit.Species.Elf, Unit.Class.Archer);
        // UpdateUI redraws the slots after a character is made outside the menu.
        UI.Find<UIMain>().UpdateUI();
        UIMain main = UI.Find<UIMain>();

        Click("Slot0");
        Engine.Run(0.5f);
        Assert.False(main.main.gameObject.activeSelf);
        Assert.True(main.room.gameObject.activeSelf);
        Assert.Equal(1f, main.room.Alpha);
        Assert.Equal("Elf/Archer", main.skinedRoomPlayer.skin.GetComponent<SkeletonAnimation>().skeleton.Skin);
        Assert.IsType<PlayerArcher>(GameMap.Player);
        // The room's hero is an inactive PlayerArcher linked to the current character.
        Assert.False(GameMap.Player.gameObject.activeSelf);
        Assert.Same(Character.Current, GameMap.Player.getData());

        Key(KeyCode.Escape);
        Engine.Run(0.5f);
        Assert.True(main.main.gameObject.activeSelf);
        Assert.False(main.room.gameObject.activeSelf);

        Click("Remove");
        Assert.Equal("Elf Archer Lv.1", UI.Find<UICharacterRemove>().title.text);
        Click("OK");
        Assert.Equal(0, Character.Count);
        Assert.Equal("Empty", SlotText(0));
    }

    [Fact]
    public void Escape_on_the_main_menu_shows_the_close_ad_and_quits_on_its_exit()
    {
        Fresh.Game();
        // Clearing Created lets Single find only this boot's close-ad object.
        AndroidJavaObject.Created.Clear();
        Boot();
        Key(KeyCode.Escape);
        AndroidJavaObject closeAD = AndroidJavaObject.Created.Single(o => o.className == "com.google.unity.ads.CloseAD");
        Assert.Equal("show", closeAD.Calls.Last().Key);
        Assert.False(Engine.QuitRequested);

        ((AndroidJavaProxy)closeAD.args[0]).Invoke("onClickExit", null);
        // After the exit callback one frame is needed before QuitRequested is set.
        Engine.Frame(1 / 60f);
        Assert.True(Engine.QuitRequested);
    }

    /// <summary>
    /// Sets touch 0 and runs one frame, so each call is one step of a drag.
    /// </summary>
    static void Touch(float x, float y, TouchPhase phase)
    {
        Input.SetTouch(0, new Vector2(x, y), phase);
        Engine.Frame(1 / 60f);
    }

    [Fact]
    public void A_touch_drag_scrolls_the_slots_and_each_slot_shows_at_the_place_of_its_index()
    {
        Fresh.Game();
        Boot();
        for (int i = 0; i < 7; i++) Character.CreateCharacter(Unit.Species.Elf, Unit.Class.Archer);
        UI.Find<UIMain>().UpdateUI();
        Assert.Null(GameScene.Find<UIScrollItem>("Slot6"));

        // A 300-pixel drag up builds slots 6 and 7; slot 6 at −2.4 sits where slot 3 rests
        // unscrolled (3 × −0.8), so the list moved three slots.
        Touch(640, 100, TouchPhase.Began);
        Touch(640, 400, TouchPhase.Moved);
        Touch(640, 400, TouchPhase.Ended);
        Engine.Run(0.2f);
        Assert.False(UI.Find<UIMain>().room.gameObject.activeSelf);
        Assert.Equal("Elf Archer Lv.1", SlotText(6));
        Assert.Equal("Empty", SlotText(7));
        Assert.Equal(-2.4f, GameScene.Find<UIScrollItem>("Slot6").transform.position.y, 3);

        Touch(640, 300, TouchPhase.Began);
        Touch(640, 50, TouchPhase.Moved);
        Touch(640, 50, TouchPhase.Ended);
        // Dragging back down puts each slot i at −0.8 × i again.
        for (int i = 0; i < 6; i++) Assert.Equal(-0.8f * i, GameScene.Find<UIScrollItem>("Slot" + i).transform.position.y, 3);
    }
}
