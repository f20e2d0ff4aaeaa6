using UnityEngine;

/// <summary>
/// An item dropped on the field; picking it up puts it in the bag, while the bag has room.
/// </summary>
public class FieldItem : FieldItemBase
{
    public Item.Code Code;

    public override void pickUp(Collider2D picker)
    {
        if (Inventory.Add((int)Code, 1))
        {
            base.pickUp(picker);
        }
    }
}
