/// <summary>
/// Equip indices by body part; the right hand holds the main weapon.
/// </summary>
public enum EquipParts
{
    Right = ItemSlot.Type.Weapon1Hand,
}
