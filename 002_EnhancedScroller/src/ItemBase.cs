using UnityEngine;

/// <summary>
/// An item in the hero's hands: its data, its options at its level, and its owner.
/// </summary>
public class ItemBase : MonoBehaviour, IPoolItem
{
    /// <summary>
    /// The held item's saved slot, seen with its code as an item code.
    /// </summary>
    public class SlotData
    {
        readonly ItemSlot slot;

        public SlotData(ItemSlot slot)
        {
            this.slot = slot;
        }

        public Item.Code Code
        {
            get { return (Item.Code)slot.Code; }
        }

        public int Level
        {
            get { return slot.Level; }
        }

        public int Durability
        {
            get { return slot.Durability; }
            set { slot.Durability = value; }
        }
    }

    public Item.Code code;
    public SlotData data;

    public Item.Code Code
    {
        get { throw new System.NotImplementedException(); }
    }

    public Unit Owner
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public PlayerBase Player
    {
        get { throw new System.NotImplementedException(); }
    }

    /// <summary>
    /// The item's option values at its level.
    /// </summary>
    public CachedItemOption options
    {
        get { throw new System.NotImplementedException(); }
    }

    protected virtual void Awake()
    {
        throw new System.NotImplementedException();
    }

    protected virtual void Update()
    {
        throw new System.NotImplementedException();
    }

    public virtual void AwakePoolItem()
    {
        throw new System.NotImplementedException();
    }

    public virtual void OnReleasePoolItem()
    {
        throw new System.NotImplementedException();
    }

    public void linkData(ItemSlot data)
    {
        throw new System.NotImplementedException();
    }

    public bool HasOption(Option option)
    {
        throw new System.NotImplementedException();
    }

    public float GetOptionValue(Option option)
    {
        throw new System.NotImplementedException();
    }
}
