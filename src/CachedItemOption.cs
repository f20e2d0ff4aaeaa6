using System.Collections.Generic;

/// <summary>
/// Options summed over the items a unit wears.
/// </summary>
public class CachedItemOption
{
    readonly Dictionary<Option, float> values = new Dictionary<Option, float>();

    /// <summary>
    /// The option summed over the items; 0 when none has it.
    /// </summary>
    public float this[Option option]
    {
        get
        {
            float value;
            values.TryGetValue(option, out value);
            return value;
        }
    }

    public void clear()
    {
        values.Clear();
    }

    /// <summary>
    /// Sums the options of every item the character has on, each at its level. The reserve weapon
    /// in the off-hand slot is not in the hero's hands, so it adds nothing: PlayerBase.AttackSpeed
    /// takes the held weapon's attack speed back out of this sum and would otherwise count the
    /// reserve weapon's as a bonus.
    /// </summary>
    public void setData(CharacterData data)
    {
        clear();
        for (int i = 0; i < data.equips.Count; i++)
        {
            ItemSlot slot = data.equips[i];
            if (slot.Code != 0 && i != (int)ItemSlot.Type.Weapon2Hand)
            {
                addItem((Item.Code)slot.Code, slot.Level);
            }
        }
    }

    /// <summary>
    /// Holds the options of that one item at its level, as ItemBase keeps them for the item in the
    /// hero's hands.
    /// </summary>
    internal void setItem(Item.Code code, int level)
    {
        clear();
        addItem(code, level);
    }

    void addItem(Item.Code code, int level)
    {
        Item.Data item = Item.GetData(code);
        for (int i = 0; i < item.Options.Count; i++)
        {
            Option option = item.Options[i].option;
            values[option] = this[option] + item[level, option];
        }
    }
}
