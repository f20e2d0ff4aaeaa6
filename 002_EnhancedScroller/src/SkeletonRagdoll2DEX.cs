using UnityEngine;

/// <summary>
/// Ragdoll of a skeleton that a unit falls into when it dies without a death animation.
/// </summary>
public class SkeletonRagdoll2DEX : MonoBehaviour
{
    public GameObject ragdollParent;
    public Transform Head;

    public bool EnabledRagdoll
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public bool IsSplitHead
    {
        get { throw new System.NotImplementedException(); }
    }

    public void AddForce(Vector2 point, Vector2 direction, float power, bool headShot = false)
    {
        throw new System.NotImplementedException();
    }

    public void reset()
    {
        throw new System.NotImplementedException();
    }
}
