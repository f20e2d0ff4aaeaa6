using UnityEngine;

/// <summary>
/// One bag slot on screen.
/// </summary>
public class UIItemSlot : MonoBehaviour
{
    public int SlotIndex;

    public void updateUI()
    {
        throw new System.NotImplementedException();
    }
}
