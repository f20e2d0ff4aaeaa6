using UnityEngine;

/// <summary>
/// One bag slot on screen.
/// </summary>
public class UIItemSlot : MonoBehaviour
{
    public int SlotIndex;
    public UIItemSprite item;

    /// <summary>
    /// The bag's slots are the inventory's clones in order, so a slot's place among them is its
    /// bag index; it shows the bag each time it is enabled.
    /// </summary>
    void OnEnable()
    {
        SlotIndex = transform.GetSiblingIndex();
        updateUI();
    }

    /// <summary>
    /// Shows the item in the bag slot, or nothing for an empty one.
    /// </summary>
    public void updateUI()
    {
        ItemSlot slot = Inventory.Get(SlotIndex);
        item.SetActive(!Inventory.IsEmpty(slot));
        if (!Inventory.IsEmpty(slot))
        {
            item.set((Item.Code)slot.Code, slot.Level - 1);
        }
    }
}
