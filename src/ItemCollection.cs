using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The player's collection book: every item code ever held in the bag or worn, kept through UserData.
/// </summary>
public static class ItemCollection
{
    const string DBKey = "ItemCollection";

    [ProtoContract]
    class CollectionData : SaveData
    {
        [ProtoMember(1, OverwriteList = true)]
        public List<int> codes = new List<int>();
    }

    static CollectionData _data = new CollectionData();

    /// <summary>
    /// Adds what the bag and the characters hold now, then stores the collection.
    /// </summary>
    public static void Save()
    {
        _data.Select(DBKey);
        for (int i = 0; i < Inventory.BagSize; i++)
        {
            collect(Inventory.Get(i));
        }
        for (int i = 0; i < Character.Count; i++)
        {
            foreach (ItemSlot slot in Character.Get(i).equips)
            {
                collect(slot);
            }
        }
        _data.Update(DBKey);
    }

    static void collect(ItemSlot slot)
    {
        if (!Inventory.IsEmpty(slot) && !_data.codes.Contains(slot.Code))
        {
            _data.codes.Add(slot.Code);
        }
    }
}
