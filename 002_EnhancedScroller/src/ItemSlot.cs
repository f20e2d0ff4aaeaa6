using ProtoBuf;

/// <summary>
/// One held item: a bag slot or an equip slot. Code 0 is an empty slot.
/// </summary>
[ProtoContract]
public class ItemSlot
{
    /// <summary>
    /// Equip indices of the character's slots.
    /// </summary>
    public enum Type
    {
        Weapon1Hand = 1,
        Weapon2Hand = 2,
        Pet = 8,
    }

    [ProtoMember(1)]
    public int Code;
    [ProtoMember(2)]
    public int Count;
    [ProtoMember(3)]
    public int Level;
    [ProtoMember(4)]
    public int UniqueID;
    [ProtoMember(5)]
    public int Durability;

    public void Clear()
    {
        Code = Count = Level = UniqueID = Durability = 0;
    }

    public int GetSellPrice()
    {
        throw new System.NotImplementedException();
    }

    public int GetUpgradePrice()
    {
        throw new System.NotImplementedException();
    }

    public Item.UpgradeResult SimulationUpgrade()
    {
        throw new System.NotImplementedException();
    }
}
