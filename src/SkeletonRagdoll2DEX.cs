using UnityEngine;

/// <summary>
/// The ragdoll a unit falls into when it dies without a death animation: the parts under
/// ragdollParent, thrown by a hit; a headshot splits the head off.
/// </summary>
public class SkeletonRagdoll2DEX : MonoBehaviour
{
    public GameObject ragdollParent;
    public Transform Head;

    bool splitHead;

    public bool EnabledRagdoll
    {
        get { return ragdollParent.activeSelf; }
        set { ragdollParent.SetActive(value); }
    }

    public bool IsSplitHead
    {
        get { return splitHead; }
    }

    /// <summary>
    /// Throws every part along direction with the power, upward; a headshot throws the head twice as
    /// hard and splits it off.
    /// </summary>
    public void AddForce(Vector2 point, Vector2 direction, float power, bool headShot = false)
    {
        splitHead = headShot && Head != null;
        foreach (Rigidbody2D part in ragdollParent.GetComponentsInChildren<Rigidbody2D>())
        {
            float push = splitHead && part.transform == Head ? power * 2 : power;
            part.velocity = (direction.normalized + Vector2.up) * push * 5f;
        }
    }

    public void reset()
    {
        splitHead = false;
        EnabledRagdoll = false;
    }
}
