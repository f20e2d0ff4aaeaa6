/*
 * Loads skill definitions from two JSON resources into static tables and answers lookups by class,
 * species and skill code. Init parses ActiveSkill first, which holds the upgrade price tables and
 * active skill options, and then ClassSkill, whose active entries reuse those options.
 * SkillDictionary keeps a list of Info per class, each with a bitmask of allowed species. A lookup
 * gives null when the class, the code or the species does not match. A skill's value at a level is
 * its first option's per-level value times the level.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;


public static partial class Skill
{
    #region Value and Option of Skill
    public class Info
    {
        public Code code;
        /// <summary>
        /// Combined masks of the species allowed to use the skill, built in SkillDictionary.add.
        /// </summary>
        public MaskBit mask;
        public Type type;
        public int maxLevel;
        // 초기 스킬 레벨 
        public int defaultLevel;
        public Options options = new Options();

        /// <summary>
        /// Both values come from the first option only; a passive skill has exactly that one
        /// option, stored under Option.None.
        /// </summary>
        public float baseValue { get { return options.Count > 0 ? options[0].baseValue : 0; } }
        public float valuePerLevel { get { return options.Count > 0 ? options[0].valuePerLevel : 0; } }

        public Options addOption(global::Option option, float value, float valuePerLevel)
        {
            return options.addOption(option, value, valuePerLevel);
        }
    
        public Option this[global::Option option]
        {
            // Gives null when the skill has no entry for that option.
            get { return options[option]; }
        }
    }

    public class Option
    {
        public global::Option option;
        public float baseValue;
        public float valuePerLevel;
        public Options options = new Options();

        public Options addOption(global::Option option, float value, float valuePerLevel)
        {
            return options.addOption(option, value, valuePerLevel);
        }
    }

    public class ActiveInfo
    {
        public Code code;
        public int maxLevel;

        public Options options = new Options();

        public Options addOption(global::Option option, float value, float valuePerLevel)
        {
            return options.addOption(option, value, valuePerLevel);
        }
    }

    public class Options
    {
        public List<Skill.Option> options = new List<Option>();

        public Options addOption(global::Option option, float value, float valuePerLevel)
        {
            // An option that already exists is overwritten rather than added again, so repeated
            // calls keep a single entry holding the last values. Returning this lets calls be
            // chained.
            var item = options.Find( x => x.option == option);
            if(item == null)
            {
                item = new Option();
                options.Add(item);
            }
            item.option = option;
            item.baseValue = value;
            item.valuePerLevel = valuePerLevel;
            return this;
        }

        /* index 옵션들 */
        public Skill.Option this[int levelIndex]
        {
            get
            {
                // An index past the end gives null instead of throwing.
                if(options.Count <= levelIndex)
                {
                    return null;
                }
                return options[levelIndex];
            }

	    }

        public Skill.Option this[global::Option option]
        {
            // Gives the first entry for that option, or null.
            get { return options.Find(x => x.option == option); }
        }

        public int Count
        {
            get { return options.Count; }
        }
    }
    #endregion

    internal class SkillDictionary
    {
        Dictionary<Unit.Class, List<Info>> _dic = new Dictionary<Unit.Class, List<Info>>();
        /* 
         * 스킬 타입 에 따라 캐싱
         */ 
        Dictionary<string, List<Info>> _cache = new Dictionary<string, List<Info>>();

        internal float this[Unit.Class Class , Unit.Species species, Code code, int level]
        {
            get
            {
                // Only the per-level value is used, not the base value: 0.5 per level at level 4
                // gives 2.
                return this[Class , species , code].valuePerLevel * level;
            }
        }

        internal Option this[Unit.Class Class, Unit.Species species,  Code code]
        {
            get {
                var value = find(Class, species, code);                
                if (value != null){                
                    // The int indexer on Options, so a skill without options gives null here.
                    return value.options[0];
                }
                return null;
            }
		}

        internal Option this[Unit.Species species , Unit.Class Class, Code code]
        {
            get {
                return this[Class, species, code];
            }
        }

        internal bool contains(int Class, int species, int skillCode)
        {
            return contains((Unit.Class)Class, (Unit.Species)species, (Code)skillCode);
        }

        internal bool contains(Unit.Class Class, Unit.Species species, Code code)
        {
            return null != find(Class, species, code);
        }

        internal bool contains(int Class)
        {
            return contains((Unit.Class)Class);
        }

        internal bool contains(Unit.Class Class)
        {
            return _dic.ContainsKey(Class);
        }

        internal Info add(Unit.Class Class, Code code, Type type , int defaultLevel ,  int maxLevel ,  params Unit.Species[] requires )
        {
            // Creates the class's list on first use.
            if (_dic.ContainsKey(Class) == false)
            {
                _dic.Add(Class, new List<Info>());
            }

            var list = _dic[Class];

            // A code already defined for the class is logged, and the existing Info is returned
            // unchanged. Chained calls such as addOption then modify that existing entry.
            if(list.Find(x => x.code == code) != null)
            {
                Log.Error("Aleady defined " + Class + "'s  skill : " + code);
                return list.Find(x => x.code == code);
            }

            var info = new Info();
            info.code = code;
            info.maxLevel = maxLevel;
            info.defaultLevel = defaultLevel;
            info.type = type;

            // With no required species the skill is open to every species; otherwise only the
            // listed masks are combined.
            if (requires == null || requires.Length == 0)
            {
                foreach (Unit.Species species in Enum.GetValues(typeof(Unit.Species)))
                {
                    info.mask += UnitInfo.GetMask(species);
                }
            }
            else
            {
                for (int i = 0; i < requires.Length; ++i)
                {
                  info.mask += UnitInfo.GetMask(requires[i]);
                }
            }

            list.Add(info);
            return info;
        }

        internal Info find(Unit.Class Class, Unit.Species species , Code code)
        {
            if (false == _dic.ContainsKey(Class))
            {
                return null;
            }
            var list = _dic[Class];
            var value = list.Find(x => x.code == code);
            if (value == null)
            {
                return null;
            }

            // A skill that exists but is not allowed for this species is treated the same as a
            // missing one.
            if (value.mask[UnitInfo.GetMask(species)])
            {
                return value;
            }

            return null;
        }

        internal List<Info> find(Unit.Class Class, Unit.Species species, Type type)
        {
            if (false == _dic.ContainsKey(Class))
            {
                // An unknown class gives null, not an empty list.
                return null;
            }
            // The key joins the class, species and type names with underscores. Each list is built
            // once per key and never refreshed, so skills added after the first lookup do not
            // appear in it.
            var key = Class.ToString() + "_" + species.ToString() + "_" + type.ToString();
            if (_cache.ContainsKey(key) )
            {
                return _cache[key];
            }

            var list = new List<Info>();
            var fetchSkills = _dic[Class];
            for (int i = 0; i < fetchSkills.Count; i++)
            {
                if (fetchSkills[i].type == type && fetchSkills[i].mask[UnitInfo.GetMask(species)])
                {
                    list.Add(fetchSkills[i]);
                }
            }
            _cache.Add(key, list);
            return list;
        }      
    }
}

public static partial class Skill
{
    static bool _inited;
    /// <summary>
    /// Maps table names such as "Gold1" to prices by level, where index 0 is level 1.
    /// </summary>
    static Dictionary<string , List<int>> _skillPrice = new Dictionary<string ,List<int>>();
    static Dictionary<Code, ActiveInfo> _activeSkill = new Dictionary<Code, ActiveInfo>();
    static SkillDictionary _characterSkill = new SkillDictionary();
    /// <summary>
    /// Used only as a set of option keys; the bool values are never read.
    /// </summary>
    static Dictionary<global::Option, bool> _hideSkillOption = new Dictionary<global::Option, bool>();

    public static void Init()
    {       
        if (_inited)
        {
            return;
        }
        // Set before parsing, so a second call never re-adds entries, which would make
        // Dictionary.Add throw on duplicate keys.
        _inited = true;

        #region Json Text Asset Parsing
        var txt = Resources.Load<TextAsset>("Jsons/ActiveSkill");
        var json = JSONObject.Parse(txt.text);
        foreach (var j in json)
        {
            parseActiveSkill(j);
        }

        // Must come after ActiveSkill, because active class entries copy their options from
        // _activeSkill.
        txt = Resources.Load<TextAsset>("Jsons/ClassSkill");
        json = JSONObject.Parse(txt.text);
        foreach (var j in json)
        {
            parseClassSkill(j);
        }
        #endregion

        _hideSkillOption.Add(global::Option.UpgradeChance, true);
        _hideSkillOption.Add(global::Option.UpgradePrice, true);
        _hideSkillOption.Add(global::Option.Range, true);
        _hideSkillOption.Add(global::Option.Radius, true);
        _hideSkillOption.Add(global::Option.RequireMP, true);
        _hideSkillOption.Add(global::Option.CoolDown, true);
        _hideSkillOption.Add(global::Option.SplashDamage, true);
    }

    static void parseActiveSkill(KeyValuePair<string, JSONValue> pair)
    {
        // This entry holds named price tables instead of a skill.
        if(pair.Key.Equals("UpgradePrice"))
        {
            foreach(var j in pair.Value.Obj)
            {
                _skillPrice.Add(j.Key, pair.Value.Obj.GetList<int>(j.Key));
            }
        }
        else
        {
            // A key that does not name a Code is logged and skipped.
            Code code = pair.Key.TryParse<Code>();
            if (code == Code.None)
            {
                Log.Error("Could not parse :" + pair.Key);
                return;
            }

            var info = new ActiveInfo();
            foreach (var j in pair.Value.Obj )
            {
                global::Option option = j.Key.TryParse<global::Option>();
                if (option == global::Option.None)
                {
                    Log.Error("Could not find skill option : " + j.Key);
                    continue;
                }

                info.code = code;
                // Every active skill gets a fixed maximum level of 20.
                info.maxLevel = 20;
                // Each option is an array of strings: the base value first, then an optional
                // per-level value that defaults to 0.
                float baseValue = j.Value.Array[0].Str.ToFloat();
                float valuePerLevel = j.Value.Array.Length >= 2 ? j.Value.Array[1].Str.ToFloat() : 0;
                info.addOption(option, baseValue, valuePerLevel);
            }
            // Dictionary.Add throws if the same code appears twice.
            _activeSkill.Add(code, info);
        }
    }

    static void parseClassSkill(KeyValuePair<string, JSONValue> pair)
    {
        // A key has the form class name, a dot, then "Passive" or "Active". Any other type adds
        // nothing.
        var infos = pair.Key.Split('.');
        var Class = infos[0].TryParse<Unit.Class>();
        if (Class == Unit.Class.None)
        {
            Log.Error("Could not find class : " + pair.Key);
            return;
        }

        string type = infos[1];

        foreach (var j in pair.Value.Obj)
        {
            Code code = j.Key.TryParse<Code>();
            if (code == Code.None)
            {
                Log.Error("Could not find skill : " + j.Key);
                continue;
            }
            var json = j.Value.Obj;
            if (type.Equals("Passive"))
            {
                    // A passive skill starts at level 0, takes its allowed species from
                    // RequireSpecies, and holds one Option.None entry with BaseValue and
                    // Value/Level.
                    _characterSkill
                    .add(Class, code, Type.Passive , 0, json.Get<int>("MaxLevel"),
                    json.GetList<Unit.Species>("RequireSpecies").ToArray())
                    .addOption(global::Option.None, json.Get<float>("BaseValue") ,json.Get<float>("Value/Level") );

			}
            else if (type.Equals("Active") )
            {
                // An unknown code is logged and skipped, as above.
                if(_activeSkill.ContainsKey(code) == false)
                {
                    Log.Error("Could not find active skill : " + code);
                    continue;
                }

                var options = _activeSkill[code].options;
                // For an active skill the JSON value is a plain number: its default level.
                int defaultLevel = j.Value.Str.ToInt();
                var info = _characterSkill.add(Class, code, Type.Active , defaultLevel , 20);
                // The Options object is shared by reference with the ActiveInfo, so every class
                // gets the same option entries.
                info.options = options;
                if (defaultLevel > 0)
                {
                    
                    // A positive default level puts the skill on the class's starting list, which
                    // Character.CreateCharacter equips at level 1.
                    UnitInfo.GetData(Class).DefaultSkills.Add(code);
                }
            }
          
        }
    }

    public static int GetMaxSkillLevel(this CharacterData character, Code code)
    {
        return GetMaxLevel(character.Class, character.Species, code);
    }

    public static int GetMaxLevel(int Class, int species, Code code)
    {
        return GetMaxLevel((Unit.Class)Class, (Unit.Species)species, code);
    }

    public static int GetMaxLevel(Unit.Class Class, Unit.Species species, Code code)
    {
        var info = _characterSkill.find(Class, species, code);
        if (info == null)
        {
            // A skill not available to this class and species has a maximum level of 0.
            return 0;
        }
        return info.maxLevel;
    }

    public static int GetPrice(int Class, int species, Code code, int level = 1)
    {
        return GetPrice((Unit.Class)Class, (Unit.Species)species, code, level);
    }

    public static int GetPrice(Unit.Class Class, Unit.Species species, Code code, int level = 1)
    {
        // The level is raised to at least 1, so the price index level - 1 is never negative.
        level = Mathf.Max(level, 1);
        var info = _characterSkill.find(Class, species, code);
        // The UpgradePrice base value selects a table: 2 reads "Gold2", and level 3 reads its
        // third entry. A value of 0 or a missing table gives a price of 0.
        int priceType = (int)info[global::Option.UpgradePrice].baseValue;
        if (priceType > 0)
        {
            string key = "Gold" + priceType;
            if (_skillPrice.ContainsKey(key))
            {
                return _skillPrice[key][level - 1];
            }
        }
        return 0;
    }

    public static float GetValue(int Class, int species, Code code, int level)
    {
        return GetValue((Unit.Class)Class, (Unit.Species)species, code, level);
    }

    public static float GetValue(Unit.Class Class, Unit.Species species, Code code, int level)
    {
        // Level 0 returns 0 without a lookup.
        if (level == 0)
        {
            return 0;
        }
        return _characterSkill[Class, species, code, level];
    }

    public static bool Has(int Class, int species, Code code)
    {
        return Has((Unit.Class)Class, (Unit.Species)species, code);
    }

    public static bool Has(Unit.Class Class, Unit.Species species, Code code)
    {
        return _characterSkill.contains(Class, species, code);
    }

    public static Info GetData(int Class, int species, Code code)
    {
        return GetData((Unit.Class)Class, (Unit.Species)species, code);
    }

    public static Info GetData(Unit.Class Class, Unit.Species species, Code code)
    {
        return _characterSkill.find(Class, species, code);
    }

    public static List<Info> GetSkills(int Class, int species, Type type)
    {
        return GetSkills((Unit.Class)Class, (Unit.Species)species, type);
    }

    public static List<Info> GetSkills(Unit.Class Class, Unit.Species species, Type type)
    {
        // This returns the cached list itself, so changing it changes what later calls return.
        return _characterSkill.find(Class, species, type);
    }

    public static bool IsHideOption(global::Option option)
    {
        return _hideSkillOption.ContainsKey(option);
    }
}


public static partial class Skill
{
    /// <summary>
    /// Passive codes stay below 10000, grouped by class in blocks of a hundred, and active codes
    /// start at 10000. Character.ResetPassiveSkill relies on that boundary.
    /// </summary>
    public enum Code
    {        
        None = 0,

        #region Character : passive
        #region Basic
        HP  = 1,
        MP = 2,
        Soul = 3,
        HPRecovery = 4,
        MPRecovery = 5,
        SoulRecovery = 6,
        BonusGold = 7,
        BonusExp = 8,
        ReduceCoolDown = 9,
        Defense = 10,
        Speed = 11,
        Jump = 12,
        Dodge = 13,
        AttackSpeed = 14,
        Piercing = 15,
        Critical = 16,
        Damage = 17,
        FinalAttack = 18,
        #endregion       

        #region Gunner
        ReloadSpeed = 100,
        AutoReload = 101,
        Aim = 102 ,
        GunDamage = 103 , 
        HeadShotDamage = 104,
        PistolMastery = 105 , // Excpetion
        RifleMastery = 106, // Excepion
        #endregion

        #region Archer
        DoubleShot = 201,
        Quiver = 202,
        BowMastery = 203 , // Excpetion
        #endregion

        #region Wizard
        StaffMastery = 300 , // Excpetion
        ManaMastery = 301,
        FireMastery = 302,
        ColdMastery = 303,
        LightningMastery = 304,
        PoisonMastery = 305,
        #endregion

        #region Warrior
        SwordMastery = 400,// Excpetion
        #endregion

        #region Thief
        ShurikenMastery = 500 , // Excepion
        ShurikenBelt = 501,
        ShurikenReload = 502,
        Bleeding = 503,
        #endregion
        #endregion

        #region Character : active
        #region Mechanic
        VerticalMine = 10000,
        HorizonMine = 10001,
        MiniGunTrap = 10002,
        #endregion

        #region Archer
        Meteor = 10003,
        ThunderStorm = 10004,
        IceStorm = 10005,
        #endregion

        #region Gunner
        MultipleShot = 10006,
        ArrowRain = 10007,
        #endregion

        #region Thief
        PowerShot = 10008,
        ShadowPartner = 10009,
        Haste = 10010,
        #endregion

        #region Wizard
        Invisible = 10011,
        MagicArmor = 10012,
        #endregion
        #endregion
    }

    public enum Type
    {
        None = 0,
        Passive = 1,
        Active = 2,
    }
}
