// Stand-in for the Spine runtime (Spine, spine-unity): the types the skeleton interface names.

/// <summary>Called when a skeleton's bones are updated.</summary>
public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

namespace Spine
{
    public class Skeleton
    {
    }
}
