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

    /// <summary>
    /// The item's code; linkData sets it from the slot, and a weapon may set it itself (Shuriken
    /// sets the kind it throws).
    /// </summary>
    public Item.Code code;
    public SlotData data;

    Unit owner;
    readonly CachedItemOption itemOptions = new CachedItemOption();

    public Item.Code Code
    {
        get { return code; }
    }

    /// <summary>
    /// The unit holding the item; set by whoever equips it, and kept when the item goes back to the
    /// pool.
    /// </summary>
    public Unit Owner
    {
        get { return owner; }
        set { owner = value; }
    }

    /// <summary>
    /// The owner as a hero; null when the owner is not one.
    /// </summary>
    public PlayerBase Player
    {
        get { return owner as PlayerBase; }
    }

    /// <summary>
    /// The item's option values at its level.
    /// </summary>
    public CachedItemOption options
    {
        get { return itemOptions; }
    }

    /// <summary>
    /// Nothing to look up for a bare item; weapons find their parts here and call this first.
    /// </summary>
    protected virtual void Awake()
    {
    }

    /// <summary>
    /// A bare item does nothing each frame; weapons that count time here call this first.
    /// </summary>
    protected virtual void Update()
    {
    }

    /// <summary>
    /// A reused item needs nothing of its own before it is equipped again: its owner and data are
    /// set by whoever equips it, after it is taken from the pool.
    /// </summary>
    public virtual void AwakePoolItem()
    {
    }

    /// <summary>
    /// An item back in the pool keeps its owner: what a swapped-out weapon fired may still be in
    /// the air and call back into it. Whoever equips it next sets the owner anew.
    /// </summary>
    public virtual void OnReleasePoolItem()
    {
    }

    /// <summary>
    /// Links the item to its saved slot: its code and its options at the slot's level.
    /// </summary>
    public void linkData(ItemSlot data)
    {
        this.data = new SlotData(data);
        code = this.data.Code;
        itemOptions.setItem(code, this.data.Level);
    }

    /// <summary>
    /// Whether the catalogue gives the item that option.
    /// </summary>
    public bool HasOption(Option option)
    {
        return Item.GetData(Code).HasOption(option);
    }

    /// <summary>
    /// The option's catalogue value at the item's level; 0 for an option the item doesn't have.
    /// </summary>
    public float GetOptionValue(Option option)
    {
        return Item.GetData(Code)[data.Level, option];
    }
}
