using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Item catalogue loaded once from Jsons/Item: one entry per item code, with options that grow per
/// level.
/// </summary>
public static class Item
{
    public enum Code
    {
        // Codes 0 to 2 are not items.
        None = 0,
        Gold = 1,
        Hand = 2,
        Hand2 = 3,

        Revolver = 100,
        ShotGun = 101,
        AWP = 102,
        MiniGun = 103,
        FlameShot = 104,
        WoodenBow = 200,
        FireStaff = 300,
        IceWand = 301,
        Shuriken = 400,
        ThrowingKnife = 401,
        Icicle = 402,
        ShortSword = 500,
        PowerRing = 600,
        LuckyRing = 601,
        Genie = 800,
        Fairy = 801,
    }

    /// <summary>
    /// The slot an item goes in; the value is the equip index, except that weapons take 1 (weapon
    /// hand) and 2 (off hand) and rings 6 and 7.
    /// </summary>
    public enum Slot
    {
        None = 0,
        Weapon = 1,
        Ring = 6,
        Pet = 8,
    }

    public enum Type
    {
        None,
        Pistol,
        Rifle,
        ShotGun,
        Bow,
        Staff,
        Wand,
        Shuriken,
        Sword,
    }

    public enum Grade
    {
        None,
        Common,
        Epic,
        Legendary,
        Unique,
    }

    public enum UpgradeResult
    {
        LevelUp,
        LevelKeep,
        LevelDown,
        Stash,
    }

    public static class GradeColor
    {
        public static Color Common = new Color(1f, 1f, 1f);
        public static Color Epic = new Color(0.64f, 0.21f, 0.93f);
        public static Color Legendary = new Color(1f, 0.5f, 0f);
        public static Color Unique = new Color(0.9f, 0.8f, 0.3f);
    }

    public class DropChance
    {
        public Code Code;
        /// <summary>
        /// Percent.
        /// </summary>
        public float Chance;
    }

    public class Data
    {
        public Code Code;
        public string Name;
        public string SpriteName;
        public Grade Grade;
        public Slot Slot;
        public Type Type;
        public Element Element;
        public int Price;
        public int MaxLevel;
        public int RequireLevel;
        public List<Unit.Class> Classes = new List<Unit.Class>();
        public List<Unit.Species> Species = new List<Unit.Species>();
        public Skill.Options Options = new Skill.Options();

        /// <summary>
        /// The option's value at a level: its base value plus its per-level value for each level
        /// above 1; 0 for an option the item doesn't have.
        /// </summary>
        public float this[int level, Option option]
        {
            get
            {
                Skill.Option o = Options[option];
                return o == null ? 0 : o.baseValue + o.valuePerLevel * (level - 1);
            }
        }

        public bool HasOption(Option option)
        {
            return Options[option] != null;
        }

        /// <summary>
        /// The chance, from 0 to 1, that an upgrade from this level succeeds.
        /// </summary>
        public float GetUpgradeChance(int level)
        {
            return this[level, Option.UpgradeChance];
        }

        public int GetUpgradePrice(int level)
        {
            return (int)this[level, Option.UpgradePrice];
        }

        /// <summary>
        /// Empty class and species lists let everyone use the item.
        /// </summary>
        public bool canEquip(int Class, int species)
        {
            return (Classes.Count == 0 || Classes.Contains((Unit.Class)Class))
                && (Species.Count == 0 || Species.Contains((Unit.Species)species));
        }

        /// <summary>
        /// Calls onOption for each option in catalogue order, the hidden ones (Skill.IsHideOption)
        /// only withHidden: its value at the level, whether a next level exists and the value there.
        /// </summary>
        public void loop(int level, bool withHidden, Action<Option, float, bool, float> onOption)
        {
            for (int i = 0; i < Options.Count; i++)
            {
                Option option = Options[i].option;
                if (withHidden || !Skill.IsHideOption(option))
                {
                    onOption(option, this[level, option], level < MaxLevel, this[level + 1, option]);
                }
            }
        }
    }

    static Dictionary<Code, Data> _data;

    public static Data GetData(Code code)
    {
        if (_data == null)
        {
            load();
        }
        return _data[code];
    }

    /// <summary>
    /// Items of that slot that the class and the current character's species may use and the shop
    /// sells (a price above 0), in catalogue order.
    /// </summary>
    public static List<Data> GetShopItemsForClass(Unit.Class Class, Slot slot)
    {
        if (_data == null)
        {
            load();
        }
        List<Data> list = new List<Data>();
        foreach (Data data in _data.Values)
        {
            if (data.Slot == slot && 0 < data.Price && data.canEquip((int)Class, Character.Current.Species))
            {
                list.Add(data);
            }
        }
        return list;
    }

    static void load()
    {
        _data = new Dictionary<Code, Data>();
        var json = JSONObject.Parse(Resources.Load<TextAsset>("Jsons/Item").text);
        foreach (var pair in json)
        {
            JSONObject item = pair.Value.Obj;
            Data data = new Data();
            data.Code = pair.Key.TryParse<Code>();
            data.Name = item.Get<string>("Name");
            data.SpriteName = item.Get<string>("Sprite");
            data.Grade = item.Get<Grade>("Grade");
            data.Slot = item.Get<Slot>("Slot");
            data.Type = item.Get<Type>("Type");
            data.Element = item.Get<Element>("Element");
            data.Price = item.Get<int>("Price");
            data.MaxLevel = item.Get<int>("MaxLevel");
            data.RequireLevel = item.Get<int>("RequireLevel");
            data.Classes = item.GetList<Unit.Class>("Class");
            data.Species = item.GetList<Unit.Species>("Species");
            // Each option is its base value and its value per level.
            foreach (var option in item.Get<JSONValue>("Options").Obj)
            {
                var values = option.Value.Array;
                data.Options.addOption(option.Key.TryParse<Option>(), values[0].Str.ToFloat(), values.Length >= 2 ? values[1].Str.ToFloat() : 0);
            }
            _data.Add(data.Code, data);
        }
    }
}
