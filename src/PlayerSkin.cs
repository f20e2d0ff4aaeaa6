using UnityEngine;

/// <summary>
/// The hero's skin, chosen by species and class: the skeleton wears the skin "Species/Class", again
/// whenever it is rebuilt.
/// </summary>
public class PlayerSkin : MonoBehaviour
{
    Unit.Species species;
    Unit.Class _class;

    public Unit.Species Species
    {
        get { return species; }
        set { species = value; apply(); }
    }

    public Unit.Class Class
    {
        get { return _class; }
        set { _class = value; apply(); }
    }

    void Awake()
    {
        GetComponentInChildren<SkeletonAnimation>(true).OnReset += (renderer) => apply();
    }

    void apply()
    {
        SkeletonAnimation skeleton = GetComponentInChildren<SkeletonAnimation>(true);
        if (skeleton != null && skeleton.skeleton != null)
        {
            skeleton.skeleton.SetSkin(species + "/" + _class);
        }
    }
}
