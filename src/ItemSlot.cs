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

    /// <summary>
    /// Half the item's price rounded up, at least 1, as UIItemDetail shows it.
    /// </summary>
    public int GetSellPrice()
    {
        return System.Math.Max(1, (Item.GetData((Item.Code)Code).Price + 1) / 2);
    }

    public int GetUpgradePrice()
    {
        return Item.GetData((Item.Code)Code).GetUpgradePrice(Level);
    }

    /// <summary>
    /// Rolls an upgrade without applying it: LevelUp with the item's upgrade chance at its level.
    /// Of the failures, 6 in 10 keep the level, 3 take one off (kept instead at level 1) and 1 in 10
    /// stashes (destroys) the item.
    /// </summary>
    public Item.UpgradeResult SimulationUpgrade()
    {
        float chance = Item.GetData((Item.Code)Code).GetUpgradeChance(Level);
        float roll = UnityEngine.Random.value;
        if (roll < chance)
        {
            return Item.UpgradeResult.LevelUp;
        }
        float fail = (roll - chance) / (1f - chance);
        if (fail < 0.6f || (fail < 0.9f && Level <= 1))
        {
            return Item.UpgradeResult.LevelKeep;
        }
        return fail < 0.9f ? Item.UpgradeResult.LevelDown : Item.UpgradeResult.Stash;
    }
}
