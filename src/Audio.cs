/*
 * Static wrapper over MasterAudio that applies the saved music and sound volumes from PlayerPrefs
 * once, before the first sound or playlist starts.
 */
using UnityEngine;
using System.Runtime;
using DarkTonic.MasterAudio;

public class Audio {
	private static bool Inited = false;

    public static PlaySoundResult Play(string name, float delay = 0) {
        Init();
        return MasterAudio.PlaySound(name, 1, null, delay);
    }

	public static void PlayBGM(string name) {
        Init();
        MasterAudio.StartPlaylist("PlaylistController", name);
	}

	public static void StopBGM(string name) {
        MasterAudio.StopPlaylist("PlaylistController");
	}

	/// <summary>
	/// Only the exact key "Music" sets the playlist volume; any other key, "Sound" included, sets
	/// the master volume.
	/// </summary>
	public static void SetVolume(string key, float value) {
		if(key.Equals("Music")) {
            MasterAudio.PlaylistMasterVolume = value;
		}
		else {
            MasterAudio.MasterVolumeLevel = value;
		}
	}

	/// <summary>
	/// Runs once per session and writes defaults of 0.5 for music and 1 for sound only when those
	/// keys are missing.
	/// </summary>
	static void Init() {
		if(!Inited) {
			if(!PlayerPrefs.HasKey("Music")) {
				PlayerPrefs.SetFloat("Music", 0.5f);
			}
			if(!PlayerPrefs.HasKey("Sound")) {
				PlayerPrefs.SetFloat("Sound", 1);
			}
			SetVolume("Music", PlayerPrefs.GetFloat("Music"));
			SetVolume("Sound", PlayerPrefs.GetFloat("Sound"));
			Inited = true;
		}
	}
}
