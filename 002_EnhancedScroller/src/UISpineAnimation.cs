using UnityEngine;

/// <summary>
/// A skeleton shown in the UI.
/// </summary>
public class UISpineAnimation : MonoBehaviour
{
    public void set(SkeletonDataAsset skeletonDataAsset)
    {
        throw new System.NotImplementedException();
    }
}
