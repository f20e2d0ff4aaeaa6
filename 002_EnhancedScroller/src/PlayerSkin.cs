using UnityEngine;

/// <summary>
/// The hero's skin, chosen by species and class.
/// </summary>
public class PlayerSkin : MonoBehaviour
{
    public Unit.Species Species
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public Unit.Class Class
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }
}
