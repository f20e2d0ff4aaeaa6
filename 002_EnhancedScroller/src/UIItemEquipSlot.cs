using UnityEngine;

/// <summary>
/// One equip slot of the hero on screen.
/// </summary>
public class UIItemEquipSlot : MonoBehaviour
{
    public void updateUI()
    {
        throw new System.NotImplementedException();
    }
}
