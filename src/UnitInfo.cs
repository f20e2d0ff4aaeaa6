/*
 * Reads unit stats from the Jsons/Unit text resource on the first lookup, then answers species,
 * class and monster queries from three static dictionaries. Each public lookup calls load first.
 * load fills all three dictionaries in one pass and returns at once on later calls. For each entry
 * it builds a new stat object, copies the entry's plain fields onto it with fill, and reads
 * species bonuses and monster drops from their nested objects. Lookups index the dictionaries
 * directly, so a code with no entry in the JSON throws KeyNotFoundException.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using SimpleJson;

/// <summary>
/// Species, class and monster data loaded once from Jsons/Unit.
/// </summary>
public static class UnitInfo
{
    static Dictionary<Unit.Species, Unit.SpeciesStat> _species;
    static Dictionary<Unit.Class, Unit.ClassStat> _classes;
    static Dictionary<Unit.Code, Unit.Stat> _monsters;

    public static Unit.SpeciesStat GetData(this Unit.Species species)
    {
        load();
        return _species[species];
    }

    public static Unit.ClassStat GetData(this Unit.Class Class)
    {
        load();
        return _classes[Class];
    }

    /// <summary>
    /// The monster's stat template; callers clone it before changing it.
    /// </summary>
    public static Unit.Stat GetInfo(Unit.Code code)
    {
        load();
        return _monsters[code];
    }

    /// <summary>
    /// The species' own bit, for masks of species: one bit per value of Unit.Species.
    /// </summary>
    public static int GetMask(Unit.Species species)
    {
        // The bit is the value's position in the array from Enum.GetValues: the value at index 2
        // gives 1 << 2 = 4.
        return 1 << Array.IndexOf(Enum.GetValues(typeof(Unit.Species)), species);
    }

    static void load()
    {
        if (_species != null)
        {
            return;
        }
        _species = new Dictionary<Unit.Species, Unit.SpeciesStat>();
        _classes = new Dictionary<Unit.Class, Unit.ClassStat>();
        _monsters = new Dictionary<Unit.Code, Unit.Stat>();

        var json = JSONObject.Parse(Resources.Load<TextAsset>("Jsons/Unit").text);
        foreach (var pair in json.Get<JSONValue>("Species").Obj)
        {
            var stat = fill(new Unit.SpeciesStat(), pair.Value.Obj);
            // Code is set after fill, so the entry's key wins over any Code field inside it.
            stat.Code = pair.Key.TryParse<Unit.Species>();
            // fill skips nested objects, so Bonus is filled on its own from its sub-object.
            stat.Bonus = fill(new Unit.Bonus(), pair.Value.Obj.Get<JSONValue>("Bonus").Obj);
            _species.Add(stat.Code, stat);
        }
        foreach (var pair in json.Get<JSONValue>("Class").Obj)
        {
            // Dictionary.Add throws if two keys give the same class.
            _classes.Add(pair.Key.TryParse<Unit.Class>(), fill(new Unit.ClassStat(), pair.Value.Obj));
        }
        foreach (var pair in json.Get<JSONValue>("Monster").Obj)
        {
            var stat = fill(new Unit.Stat(), pair.Value.Obj);
            stat.Code = pair.Key.TryParse<Unit.Code>();
            // fill has already read MaxHP, so each monster template starts at full health.
            stat.HP = stat.MaxHP;
            // Drop items map an item code to its chance in percent.
            var drops = pair.Value.Obj.Get<JSONValue>("DropItems");
            // A monster with no DropItems object is left without drops.
            if (drops.Obj != null)
            {
                foreach (var drop in drops.Obj)
                {
                    stat.DropItems.Add(new Item.DropChance { Code = drop.Key.TryParse<Item.Code>(), Chance = (float)drop.Value.Number });
                }
            }
            _monsters.Add(stat.Code, stat);
        }
    }

    /// <summary>
    /// Sets each public number, text or enum field that the JSON names.
    /// </summary>
    static T fill<T>(T target, JSONObject json)
    {
        // Boxing once makes every SetValue write to the same object, so fields of a struct T are
        // kept. Writing to an unboxed struct would change only a copy.
        object boxed = target;
        foreach (var pair in json)
        {
            FieldInfo field = typeof(T).GetField(pair.Key);
            // Keys with no matching public field, and values that are objects or arrays, are
            // skipped.
            if (field == null || pair.Value.Obj != null || pair.Value.Array != null)
            {
                continue;
            }
            object value;
            if (field.FieldType.IsEnum)
            {
                // Enum fields are given by name, and Enum.Parse throws on a name the enum lacks.
                value = Enum.Parse(field.FieldType, pair.Value.Str);
            }
            else if (field.FieldType == typeof(string))
            {
                value = pair.Value.Str;
            }
            else
            {
                // JSON numbers are converted to the field's type, so 3.0 for an int field gives 3.
                value = Convert.ChangeType(pair.Value.Number, field.FieldType);
            }
            field.SetValue(boxed, value);
        }
        return (T)boxed;
    }
}
