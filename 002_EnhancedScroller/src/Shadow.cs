using UnityEngine;

/// <summary>
/// A drop shadow under a unit.
/// </summary>
public class Shadow : MonoBehaviour
{
    public bool autoSize;

    public float Alpha
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public void set(Transform target)
    {
        throw new System.NotImplementedException();
    }
}
