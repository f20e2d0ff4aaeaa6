// Stand-in for the Spine runtime (Spine): placeholder skeletons with no bones or images, only the
// animations the code plays, each with a duration and its named events. The animation state advances
// with the frames, raises those events and completes.
using System;
using System.Collections.Generic;

/// <summary>Called when a skeleton's bones are updated.</summary>
public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

namespace Spine
{
    public class EventData
    {
        public string Name;
        public int Int;
        public string String = "";
    }

    public class Event
    {
        public EventData Data;
        public float Time;
        /// <summary>
        /// Int and String come from the event's data, unlike the Spine runtime, whose Event holds
        /// its own values keyed per occurrence.
        /// </summary>
        public int Int => Data.Int;
        public string String => Data.String;
    }

    public class Animation
    {
        public string Name;
        public float Duration;
        internal readonly List<Event> events = new List<Event>();
    }

    public class SkeletonData
    {
        public readonly List<Animation> Animations = new List<Animation>();
        public readonly List<EventData> Events = new List<EventData>();
        public Animation FindAnimation(string name) => Animations.Find(a => a.Name == name);
        public EventData FindEvent(string name) => Events.Find(e => e.Name == name);
    }

    public class Bone
    {
        public float WorldScaleX = 1, WorldScaleY = 1;
    }

    /// <summary>A skeleton without bones: its pose methods have nothing to move.</summary>
    public class Skeleton
    {
        public SkeletonData Data;
        public float A = 1;
        public string Skin { get; private set; }
        public Skeleton(SkeletonData data) { Data = data; }
        /// <summary>
        /// Only the name is stored, so an unknown skin is accepted, unlike the Spine runtime, which
        /// throws when the skin is not found.
        /// </summary>
        public void SetSkin(string skinName) { Skin = skinName; }
        public void SetToSetupPose() { }
        public void UpdateCache() { }
        public void UpdateWorldTransform() { }
        public void Update(float delta) { }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public float Time;
        public bool Loop;
        internal float Delay;
        internal TrackEntry Next;
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event EventDelegate Event;
        public event CompleteDelegate Complete;
        public float TimeScale = 1;
        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        /// <summary>The last animation queued on the track, or the current one.</summary>
        public TrackEntry GetLast(int trackIndex)
        {
            TrackEntry e = GetCurrent(trackIndex);
            while (e != null && e.Next != null) e = e.Next;
            return e;
        }

        public void ClearTrack(int trackIndex) { if (trackIndex < tracks.Count) tracks[trackIndex] = null; }
        public void ClearTracks() { tracks.Clear(); }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = Entry(animationName, loop);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues the animation after the track's last one (delay seconds after it starts, or
        /// when it ends with a delay of 0).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetLast(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animationName, loop);
            TrackEntry entry = Entry(animationName, loop);
            // A delay of 0 or less becomes the last entry's full duration, ignoring negative
            // delays and mix time, unlike the Spine runtime, which adds the delay to that duration
            // minus the mix; with a 2 s animation, delay -0.5 starts here at 2 s, not 1.5 s.
            entry.Delay = delay > 0 ? delay : last.Animation.Duration;
            last.Next = entry;
            return entry;
        }

        TrackEntry Entry(string name, bool loop)
        {
            Animation a = data.FindAnimation(name);
            if (a == null) throw new ArgumentException("Animation not found: " + name);
            return new TrackEntry { Animation = a, Loop = loop };
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null || delta <= 0) continue;
                float from = e.Time, to = e.Time + delta;
                e.Time = to;
                float d = e.Animation.Duration;
                foreach (Event ev in e.Animation.events)
                {
                    if (Crossed(ev.Time, from, to, d, e.Loop)) Event?.Invoke(this, i, ev);
                }
                if (d > 0 && (int)(to / d) > (int)(from / d) || d <= 0 && from == 0)
                {
                    Complete?.Invoke(this, i, d > 0 ? (int)(to / d) : 1);
                }
                if (e.Next != null && to >= e.Next.Delay)
                {
                    e.Next.Time = to - e.Next.Delay;
                    tracks[i] = e.Next;
                }
                else if (!e.Loop && d > 0 && to > d)
                {
                    e.Time = d;
                }
            }
        }

        static bool Crossed(float t, float from, float to, float duration, bool loop)
        {
            if (!loop || duration <= 0) return from <= t && t < to || from == 0 && t == 0;
            for (float start = (float)Math.Floor(from / duration) * duration; start < to; start += duration)
            {
                float at = start + t;
                if (from <= at && at < to) return true;
            }
            return false;
        }
    }
}

namespace Spine.Unity
{
}
