using UnityEngine;

/// <summary>
/// One equip slot of the hero on screen.
/// </summary>
public class UIItemEquipSlot : MonoBehaviour
{
    /// <summary>
    /// The equip index shown: 1 weapon hand, 2 off hand, 6 and 7 rings, 8 pet.
    /// </summary>
    public int SlotIndex;
    public UIItemSprite item;

    /// <summary>
    /// Shows what GameMap.Player has on at the index, or nothing.
    /// </summary>
    public void updateUI()
    {
        ItemSlot slot = GameMap.Player.getData().getSlot(SlotIndex);
        item.SetActive(!Inventory.IsEmpty(slot));
        if (!Inventory.IsEmpty(slot))
        {
            item.set((Item.Code)slot.Code, slot.Level - 1);
        }
    }
}
