using UnityEngine;

/// <summary>
/// A row of tabs.
/// </summary>
public class UITab : MonoBehaviour
{
    public void setItem(int index)
    {
        throw new System.NotImplementedException();
    }
}
