using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The player's gold and 25-slot bag, kept through UserData.
/// </summary>
public static class Inventory
{
    const string DBKey = "Inventory";
    public const int BagSize = 25;

    [ProtoContract]
    class InventoryData : SaveData
    {
        [ProtoMember(1)]
        public int gold;
        [ProtoMember(2)]
        public int lastUniqueID;
        [ProtoMember(3, OverwriteList = true)]
        public List<ItemSlot> bag = new List<ItemSlot>();
    }

    static InventoryData _data = new InventoryData();

    /// <summary>
    /// Raised whenever the gold changes.
    /// </summary>
    public static event Action OnChanged;

    public static int Gold
    {
        get
        {
            return _data.gold;
        }
        set
        {
            _data.gold = value;
            if (OnChanged != null)
            {
                OnChanged();
            }
        }
    }

    /// <summary>
    /// The bag slot at index, an empty slot when nothing is there.
    /// </summary>
    public static ItemSlot Get(int index)
    {
        while (_data.bag.Count < BagSize)
        {
            _data.bag.Add(new ItemSlot());
        }
        return _data.bag[index];
    }

    public static bool IsEmpty(ItemSlot slot)
    {
        return slot == null || slot.Code == 0;
    }

    public static bool HasEmptySlot
    {
        get
        {
            return 0 <= emptySlot();
        }
    }

    static int emptySlot()
    {
        for (int i = 0; i < BagSize; i++)
        {
            if (IsEmpty(Get(i)))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Puts one item of that code and level in the first empty bag slot; false when the bag is full.
    /// </summary>
    public static bool Add(int code, int level)
    {
        int index = emptySlot();
        if (index < 0)
        {
            return false;
        }
        ItemSlot slot = Get(index);
        slot.Code = code;
        slot.Count = 1;
        slot.Level = level;
        slot.UniqueID = CreateUniqueID();
        return true;
    }

    /// <summary>
    /// A new id for an item, never handed out before by this save.
    /// </summary>
    public static int CreateUniqueID()
    {
        return ++_data.lastUniqueID;
    }

    public static void Save()
    {
        _data.Update(DBKey);
    }

    public static void Load()
    {
        _data.Select(DBKey);
        if (OnChanged != null)
        {
            OnChanged();
        }
    }
}
