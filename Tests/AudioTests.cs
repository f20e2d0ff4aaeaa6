/*
 * Checks that volumes saved in PlayerPrefs reach the MasterAudio device, and that a UISound volume
 * slider reads, saves, mutes and restores them. Each test resets Audio's static state with
 * Fresh.Start and sets a saved volume. It then either plays sounds or drives a slider built by
 * Slider, running frames so its components can react.
 */
using System.IO;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void Audio_seeds_missing_volumes_then_plays_through_the_sound_device()
    {
        Fresh.Start(typeof(Audio));
        // Music is saved before the first Play, so only Sound is missing and gets seeded to 1;
        // Music drives the playlist volume and Sound the master volume.
        PlayerPrefs.SetFloat("Music", 0.2f);

        Audio.Play("Button", 0.5f);
        Assert.Equal("Button", MasterAudio.Played[0].name);
        Assert.Equal(0.2f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(1f, MasterAudio.MasterVolumeLevel);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Sound"));

        Audio.PlayBGM("BGM1");
        Assert.Equal("BGM1", MasterAudio.PlaylistClip);
        Audio.StopBGM("BGM1");
        Assert.Null(MasterAudio.PlaylistClip);

        Audio.SetVolume("Music", 0.3f);
        Audio.SetVolume("Sound", 0.7f);
        Assert.Equal(0.3f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(0.7f, MasterAudio.MasterVolumeLevel);
    }

    [Fact]
    public void The_volume_slider_saves_applies_mutes_and_restores()
    {
        string folder = Fresh.Start(typeof(Audio));
        PlayerPrefs.SetFloat("Music", 0.4f);
        UISound sound = Slider("Music");
        GameObject go = sound.gameObject;
        tk2dUIScrollbar scrollbar = sound.sliderBackground.GetComponent<tk2dUIScrollbar>();
        tk2dUIItem button = go.GetComponent<tk2dUIItem>();

        // The first frame makes the slider read the saved 0.4 into its bar and apply it.
        Engine.Frame(1 / 60f);
        Assert.Equal(0.4f, scrollbar.highlightProgressBar.Value);
        Assert.Equal(0.4f, MasterAudio.PlaylistMasterVolume);

        scrollbar.highlightProgressBar.Value = 0.6f;
        // Moving the bar to 0.6 takes effect on the next frame: it is both saved and applied.
        Engine.Frame(1 / 60f);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.6f, MasterAudio.PlaylistMasterVolume);

        // The first click mutes to 0 and shows the muted sprite; the second returns to the 0.6
        // held before.
        button.SimulateClick();
        Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
        Assert.True(sound.disabledSprite.gameObject.activeSelf);
        button.SimulateClick();
        Assert.Equal(0.6f, MasterAudio.PlaylistMasterVolume);
        Assert.False(sound.disabledSprite.gameObject.activeSelf);

        // Deactivating the slider writes PlayerPrefs out to the data folder's PlayerPrefs.txt.
        go.SetActive(false);
        Assert.Contains("Music=0.6", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));

        PlayerPrefs.SetFloat("Music", 0);
        go.SetActive(true);
        Engine.Frame(1 / 60f);
        // With the saved Music at 0, unmuting goes to full volume 1 instead of back to 0.
        button.SimulateClick();
        Assert.Equal(1f, MasterAudio.PlaylistMasterVolume);
    }

    [Fact]
    public void The_volume_slider_thumb_follows_the_bar()
    {
        Fresh.Start(typeof(Audio));
        UISound sound = Slider("Sound");
        tk2dUIScrollbar scrollbar = sound.sliderBackground.GetComponent<tk2dUIScrollbar>();
        Engine.Frame(1 / 60f);
        // Sound has no saved value, so it starts at 1 and the thumb sits at the bar's right end, x
        // 2.
        Assert.Equal(2f, scrollbar.thumbTransform.position.x, 3);

        scrollbar.highlightProgressBar.Value = 0.4f;
        Engine.Frame(1 / 60f);
        // 0.4 of the 2-wide bar puts the thumb at x 0.8.
        Assert.Equal(0.8f, scrollbar.thumbTransform.position.x, 3);
    }

    /// <summary>A volume slider as a scene holds it: a 2-wide bar from x 0 that the progress bar scales, its
    /// thumb, the muted sprite and the mute button.</summary>
    static UISound Slider(string key)
    {
        GameObject go = Scene.Object(key);
        UISound sound = go.AddComponent<UISound>();
        sound.KEY = key;
        GameObject bar = Scene.Object("Bar", go);
        tk2dUIScrollbar scrollbar = bar.AddComponent<tk2dUIScrollbar>();
        scrollbar.highlightProgressBar = bar.AddComponent<tk2dUIProgressBar>();
        scrollbar.thumbTransform = Scene.Object("Thumb", bar).transform;
        sound.sliderBackground = bar;
        sound.sliderProgress = Scene.Object("Progress", bar);
        // Bounds centred at x 1 and 2 wide span x 0 to 2, the length the thumb moves along.
        sound.sliderProgress.AddComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(1, 0, 0), new Vector3(2, 0.2f, 0));
        scrollbar.highlightProgressBar.scalableBar = sound.sliderProgress.transform;
        sound.disabledSprite = Scene.Object("Muted", go).AddComponent<tk2dSprite>();
        tk2dUIItem button = go.AddComponent<tk2dUIItem>();
        button.sendMessageTarget = go;
        // A click sends onClick to the slider's own object.
        button.SendMessageOnClickMethodName = "onClick";
        go.SetActive(true);
        bar.SetActive(true);
        return sound;
    }
}
