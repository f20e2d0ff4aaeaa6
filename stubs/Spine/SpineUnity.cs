// Stand-in for Spine-Unity (global namespace, as the game uses it): skeleton components over the
// placeholder skeletons of Resources/<name>.json; bones are plain transforms.
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;

/// <summary>A placeholder skeleton: its animations with durations and named events.</summary>
public class SkeletonDataAsset : ScriptableObject
{
    [Serializable]
    public class EventEntry
    {
        public float time;
        public string name;
        public string @string = "";
        public int @int;
    }

    [Serializable]
    public class AnimationEntry
    {
        public string name;
        public float duration;
        public List<EventEntry> events = new List<EventEntry>();
    }

    public List<AnimationEntry> animations = new List<AnimationEntry>();
    SkeletonData data;

    public SkeletonData GetSkeletonData()
    {
        if (data != null) return data;
        data = new SkeletonData();
        foreach (AnimationEntry a in animations)
        {
            Spine.Animation animation = new Spine.Animation { Name = a.name, Duration = a.duration };
            foreach (EventEntry e in a.events)
            {
                EventData ed = data.FindEvent(e.name);
                if (ed == null) data.Events.Add(ed = new EventData { Name = e.name });
                animation.events.Add(new Spine.Event { Time = e.time, Data = new EventData { Name = e.name, Int = e.@int, String = e.@string } });
            }
            data.Animations.Add(animation);
        }
        return data;
    }

    public void Reset() { data = null; }
}

public class SkeletonRenderer : MonoBehaviour
{
    public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);

    public SkeletonDataAsset skeletonDataAsset;
    public Skeleton skeleton;
    public event SkeletonRendererDelegate OnReset;

    public Skeleton Skeleton => skeleton;

    protected virtual void Awake() { Reset(); }

    public virtual void Reset()
    {
        skeleton = new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData() : new SkeletonData());
        OnReset?.Invoke(this);
    }
}

public class SkeletonAnimation : SkeletonRenderer
{
    public Spine.AnimationState state;
    public float timeScale = 1;

    public override void Reset()
    {
        state = new Spine.AnimationState(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData() : new SkeletonData());
        base.Reset();
    }

    /// <summary>
    /// Only the animation state advances here and no pose is applied to the skeleton, unlike
    /// Spine-Unity, which also applies the state to the skeleton.
    /// </summary>
    protected virtual void Update() { state?.Update(Time.deltaTime * timeScale); }

    /// <summary>
    /// This is empty in this stub, whereas Spine-Unity's renderer builds the skeleton mesh in
    /// LateUpdate.
    /// </summary>
    public virtual void LateUpdate() { }
}

/// <summary>Follows a bone: the bones are plain transforms, so it stays where it is placed.</summary>
public class BoneFollower : MonoBehaviour
{
    public string boneName;
    public Bone bone = new Bone();
    public bool valid;
    public bool followBoneRotation = true;
    public bool followZPosition = true;
}

public class BoundingBoxFollower : MonoBehaviour
{
}

public class SkeletonUtilityBone : MonoBehaviour
{
    public enum Mode { Follow, Override }

    public string boneName;
    public Mode mode;
    public bool position, rotation, scale, zPosition, flip, flipX;

    public void FlipX(bool state) { flipX = state; }
    /// <summary>
    /// This does nothing in this stub, whereas Spine-Unity moves the transform to follow or
    /// override its bone.
    /// </summary>
    public void DoUpdate() { }
}
