using UnityEngine;

/// <summary>
/// A skeleton shown in the UI.
/// </summary>
[RequireComponent(typeof(SkeletonAnimation))]
public class UISpineAnimation : MonoBehaviour
{
    /// <summary>
    /// Shows that skeleton, idling.
    /// </summary>
    public void set(SkeletonDataAsset skeletonDataAsset)
    {
        SkeletonAnimation spine = GetComponent<SkeletonAnimation>();
        spine.skeletonDataAsset = skeletonDataAsset;
        spine.Reset();
        spine.Play("Idle", true, true);
    }
}
