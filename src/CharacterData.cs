using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// One saved character: species, class, growth, skill levels, skill slots and equipped items.
/// </summary>
[ProtoContract]
public class CharacterData
{
    [ProtoMember(1)]
    public int Class;
    [ProtoMember(2)]
    public int Species;
    [ProtoMember(3)]
    public int Level;
    [ProtoMember(4)]
    public int Exp;
    [ProtoMember(5)]
    public float HP;
    [ProtoMember(6)]
    public float MP;
    [ProtoMember(7)]
    public int SkillPoint;

    /// <summary>
    /// Skill code to level.
    /// </summary>
    [ProtoMember(8, OverwriteList = true)]
    public Dictionary<int, int> _skills = new Dictionary<int, int>();

    /// <summary>
    /// Skill code in each skill slot; 0 is an empty slot.
    /// </summary>
    [ProtoMember(9, OverwriteList = true)]
    public List<int> skillSlots = new List<int>();

    /// <summary>
    /// Item in each equip index; an empty slot has code 0.
    /// </summary>
    [ProtoMember(10, OverwriteList = true)]
    public List<ItemSlot> equips = new List<ItemSlot>();

    public void setSkillLevel(int code, int level)
    {
        _skills[code] = level;
    }

    public void equipSkillSlot(int slot, int code)
    {
        while (skillSlots.Count <= slot)
        {
            skillSlots.Add(0);
        }
        skillSlots[slot] = code;
    }

    public int getSkillSlotSkill(int slot)
    {
        return slot < skillSlots.Count ? skillSlots[slot] : 0;
    }

    /// <summary>
    /// The item at that equip index, an empty slot when nothing is there.
    /// </summary>
    public ItemSlot getSlot(int index)
    {
        while (equips.Count <= index)
        {
            equips.Add(new ItemSlot());
        }
        return equips[index];
    }

    public bool isEquip(int index)
    {
        return getSlot(index).Code != 0;
    }

    /// <summary>
    /// Puts the item at the index and returns what was there.
    /// </summary>
    public ItemSlot equip(int index, ItemSlot slot)
    {
        ItemSlot old = getSlot(index);
        equips[index] = slot;
        return old;
    }

    /// <summary>
    /// Takes the item off, leaving an empty slot, and returns it.
    /// </summary>
    public ItemSlot dequip(int index)
    {
        return equip(index, new ItemSlot());
    }
}
