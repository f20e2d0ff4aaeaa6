using UnityEngine;
using Spine;

/// <summary> Drawable instance of a skeleton. Stores the state of skeleton and its animations. </summary>
public interface ISkeletonAnimation {
    event UpdateBonesDelegate UpdateLocal;
    event UpdateBonesDelegate UpdateWorld;
    event UpdateBonesDelegate UpdateComplete;

    /// <summary>
    /// Part of the interface, so callers can drive any implementer's update directly.
    /// </summary>
    void LateUpdate();

    Skeleton Skeleton { get; }
   
}
