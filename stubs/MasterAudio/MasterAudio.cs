// Stand-in for Master Audio (DarkTonic.MasterAudio), the sound device: what plays is recorded and printed
// with its volumes; a variation plays until it is stopped or faded out.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class SoundGroupVariation
    {
        public readonly string name;
        public float volume;
        /// <summary>
        /// A variation counts as playing until Stop or a fade to 0, never ending with its clip as a
        /// Master Audio variation does.
        /// </summary>
        bool playing = true;

        internal SoundGroupVariation(string name, float volume) { this.name = name; this.volume = volume; }

        public bool IsPlaying => playing;

        public void Stop(bool stopEndDetection = false)
        {
            if (playing) Debug.Log("[audio] stop " + name);
            playing = false;
        }

        public void FadeOutNow() { FadeToVolume(0, 0); }

        /// <summary>A fade to 0 ends the sound.</summary>
        public void FadeToVolume(float newVolume, float fadeTime)
        {
            // fadeTime is ignored and the volume jumps at once, unlike Master Audio, which fades
            // over that time.
            volume = newVolume;
            if (newVolume <= 0) Stop();
        }
    }

    public class PlaySoundResult
    {
        public SoundGroupVariation ActingVariation;
    }

    public class MasterAudio : MonoBehaviour
    {
        static float masterVolume = 1f, playlistVolume = 1f;

        /// <summary>Every sound played, in order.</summary>
        public static readonly List<SoundGroupVariation> Played = new List<SoundGroupVariation>();
        /// <summary>The clip the playlist plays, or null.</summary>
        public static string PlaylistClip { get; private set; }

        static MasterAudio()
        {
            Engine.OnReset += () =>
            {
                Played.Clear();
                PlaylistClip = null;
                masterVolume = playlistVolume = 1f;
            };
        }

        public static float MasterVolumeLevel
        {
            get => masterVolume;
            set { masterVolume = value; Debug.Log("[audio] master volume " + value); }
        }

        public static float PlaylistMasterVolume
        {
            get => playlistVolume;
            set { playlistVolume = value; Debug.Log("[audio] music volume " + value); }
        }

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            // Pitch is ignored and the delay is only printed, so the sound starts at once, unlike
            // Master Audio, which applies both.
            SoundGroupVariation v = new SoundGroupVariation(sType, volumePercentage * masterVolume);
            Played.Add(v);
            Debug.Log("[audio] play " + sType + " volume " + v.volume + (delaySoundTime > 0 ? " after " + delaySoundTime + " s" : ""));
            return new PlaySoundResult { ActingVariation = v };
        }

        public static void StartPlaylist(string playlistControllerName, string playlistName)
        {
            PlaylistClip = playlistName;
            Debug.Log("[audio] music " + playlistName + " volume " + playlistVolume);
        }

        public static void StopPlaylist(string playlistControllerName)
        {
            if (PlaylistClip != null) Debug.Log("[audio] music " + PlaylistClip + " stopped");
            PlaylistClip = null;
        }
    }
}
