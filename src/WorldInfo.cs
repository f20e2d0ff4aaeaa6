/*
 * Builds a table from world name to Waves once per run, from every TextAsset under the Resources
 * folder "Jsons/World", keyed by the asset's name. Each top-level JSON key is routed by name.
 * "Map" sets the map, wave time and per-wave scaling, "Reward" fills the reward table, and
 * "Monster" stores per-unit stat overrides. Any other key is read as a unit code whose spawn
 * entries are spread over numbered waves. A wave entry gets an override only if that unit's
 * "Monster" data was parsed earlier for the same world. Get and Count read the finished table, and
 * the nested classes offer Clone for deep copies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class WorldInfo
{
    ////////////////////////////////
    //   world to level & level to world

    static bool _inited = false;
    static Dictionary<string, Waves> _worldInfo = new Dictionary<string, Waves>();

    public static void Init()
    {
        // The flag makes every call after the first return at once, so assets are read only on the
        // first Init.
        if (_inited == true)
            return;
        _inited = true;

        // LoadAll returns every TextAsset in that folder; each asset is one world, and its name is
        // the dictionary key used by Get.
        TextAsset[] ta = Resources.LoadAll<TextAsset>("Jsons/World");
        for (int i = 0; i < ta.Length; i++)
        {
            string worldName = ta[i].name;
            var monsterArray = SimpleJson.JSONObject.Parse(ta[i].text);
            foreach (var item in monsterArray)
            {
                // The entry is created before dispatch so that parseDifficult and parseWave can
                // index _worldInfo[worldName] directly; neither of them checks for the key itself.
                if (!_worldInfo.ContainsKey(worldName))
                    _worldInfo.Add(worldName, new Waves());

                switch (item.Key)
                {
                    case "Map":
                        parseDifficult(worldName, item.Value);
                        break;
                    case "Reward":
                        parseReward(worldName, item.Value);
                        break;
                    case "Monster":
                        parseMonsterStatOverride(worldName, item.Value);
                        break;
                    default:
                        parseWave(worldName, item.Key, item.Value);
                        break;
                }
            }
        }
    }

    static void parseDifficult(string worldName, SimpleJson.JSONValue jsonValue)
    {
        SimpleJson.JSONObject map = jsonValue.Obj;

        // Each field is stored exactly as read from the "Map" object, with no range check or
        // conversion.
        _worldInfo[worldName].mapName = map.Get<string>("Map");
        _worldInfo[worldName].WaveTime = map.Get<float>("WaveTime");
        _worldInfo[worldName].difficult.HPPerWave = map.Get<float>("HP%/W");
        _worldInfo[worldName].difficult.DamagePerWave = map.Get<float>("Damage%/W");
        _worldInfo[worldName].difficult.ExpPerWave = map.Get<float>("EXP%/W");
        _worldInfo[worldName].difficult.GoldPerWave = map.Get<float>("Gold%/W");
    }

    static void parseReward(string worldName, SimpleJson.JSONValue jsonValue)
    {
        if (jsonValue == null)
            return;

        SimpleJson.JSONObject Reward = jsonValue.Obj;
       
        foreach (var item in Reward)
        {
            SimpleJson.JSONObject itemDrop = item.Value.Obj;

            // item drop id
            Item.Code code = item.Key.TryParse<Item.Code>();

            if (!_worldInfo.ContainsKey(worldName))
                _worldInfo.Add(worldName, new Waves());

            // The entry's numeric value goes through its string form into ToFloat before being
            // passed on, and the third argument is always 1.
            _worldInfo[worldName].reward.add(code, item.Value.Number.ToString().ToFloat(), 1);
        }
    }

    static void parseMonsterStatOverride(string worldName, SimpleJson.JSONValue jsonValue)
    {
        if (jsonValue == null)
            return;

        SimpleJson.JSONObject MonsterStat = jsonValue.Obj;
        
        foreach (var item in MonsterStat)
        {
            SimpleJson.JSONObject MonsterOverride = item.Value.Obj;
            Unit.Code code = item.Key.TryParse<Unit.Code>();
            
            if (!_worldInfo.ContainsKey(worldName))
                _worldInfo.Add(worldName, new Waves());

            if (!_worldInfo[worldName].statOverride.ContainsKey(code))
                _worldInfo[worldName].statOverride.Add(code, new MonsterStatOverride());

            // The unit's base stats act as the fallback for any override field that reads as zero.
            Unit.Stat info = UnitInfo.GetInfo(code);

            // A zero value keeps the base stat. For example, HP 0 with a base HP of 120 stores
            // 120, while HP 250 stores 250. This means an override can never set a stat to exactly
            // zero.
            float over = MonsterOverride.Get<float>("HP");
            _worldInfo[worldName].statOverride[code].HP = over == 0f ? info.HP : over;

            over = MonsterOverride.Get<float>("Damage");
            _worldInfo[worldName].statOverride[code].Damage = over == 0f ? info.Damage : over;

            over = MonsterOverride.Get<float>("EXP");
            // EXP and Gold are truncated to int, so an override of 12.7 stores 12.
            _worldInfo[worldName].statOverride[code].EXP = (int)(over == 0f ? info.EXP : over);

            over = MonsterOverride.Get<float>("Gold");
            _worldInfo[worldName].statOverride[code].Gold = (int)(over == 0f ? info.Gold : over);
        }
    }

    static void parseWave(string worldName, string key, SimpleJson.JSONValue jsonValue)
    {
        SimpleJson.JSONObject wave = jsonValue.Obj;

        // create monster's wave information
        Unit.Code code = key.TryParse<Unit.Code>();
        var waveNumbers = wave.GetArray<int>("Wave");
        var genCounts = wave.GetArray<int>("GenCount");
        var genCountsPerTick = wave.GetArray<int>("GenCount/T");
        var coolTimes = wave.GetArray<float>("CoolTime");
        var delays = wave.GetArray<float>("Delay");

        if (waveNumbers.Length == 0 || genCounts.Length == 0 || coolTimes.Length == 0 || delays.Length == 0)
        {
            Debug.LogError("Invalid value : " + key + ", world : " + worldName);
            return;
        }
        
        // Wave numbers are 1-based, and the list only grows to the highest number seen. With 2
        // waves already present and Wave [1,3], one MonsterList is added to reach 3. Waves that no
        // unit names stay as empty lists.
        int maxWave = Mathf.Max(waveNumbers);
        int prevCount = _worldInfo[worldName].waves.Count;
        for (int i = prevCount; i < maxWave; i++)
        {
            _worldInfo[worldName].waves.Add(new MonsterList());
        }

        for (int i = 0; i < waveNumbers.Length; i++)
        {
            // Entries past the end of a shorter CoolTime, GenCount, GenCount/T or Delay array are
            // logged and skipped.
            if (coolTimes.Length <= i || genCounts.Length <= i || genCountsPerTick.Length <= i || delays.Length <= i)
            {
                Log.Text("Overflow Level's wave :" + worldName);
                break;
            }

            // Index i of each array describes one spawn entry. For example, Wave [1,2] with
            // GenCount [5,8] adds a 5-count entry to wave 1 and an 8-count entry to wave 2.
            MonsterGenInfo monsterInfo = new MonsterGenInfo();

            // code info
            monsterInfo.Code = code;

            monsterInfo.CoolTime = coolTimes[i];
            monsterInfo.GenCount = genCounts[i];
            monsterInfo.GenCountPerTick = genCountsPerTick[i];
            monsterInfo.Delay = delays[i];

            // 몬스터 스텟 오버라이드? 
            monsterInfo.IsOverride = _worldInfo[worldName].statOverride.ContainsKey(code);
            // The override object is shared by reference, so every entry for this unit in this
            // world points at the same MonsterStatOverride until cloned.
            if (monsterInfo.IsOverride)
            {
                // 오버라이드 정보
                monsterInfo.Override = _worldInfo[worldName].statOverride[code];
            }

            MonsterList monsters = _worldInfo[worldName][waveNumbers[i] - 1]; // 웨이브 번호 -1 이 wave의 인덱스가 됨
            
            monsters.Add(monsterInfo);
        }
    }

    public static Waves Get(string worldName)
    {
        // Init must have run first; an unknown name throws KeyNotFoundException from the
        // Dictionary indexer.
        return _worldInfo[worldName];
    }

    /// <summary>
    /// total stage count
    /// </summary>
    public static int Count
    {
        get
        {
            // This counts the loaded worlds, one per distinct asset name.
            return _worldInfo.Count;
        }
    }
    ////////////// end worldinfo //////////

    /// <summary>
    /// gen monster detail info
    /// </summary>
    [Serializable]
    public class MonsterGenInfo
    {
        public Unit.Code Code;
        public int GenCount;
        public int GenCountPerTick;
        public float CoolTime;
        public float Delay;
        /// <summary>
        /// The parser never sets this, so it keeps its default of 0 until other code changes it.
        /// </summary>
        public float CurerntTime;

        public bool IsOverride;
        public MonsterStatOverride Override;

        public MonsterGenInfo() { }
        /// <summary>
        /// Override is cloned rather than copied by reference, so editing the copy does not touch
        /// the world's shared statOverride entry.
        /// </summary>
        public MonsterGenInfo Clone()
        {
            MonsterGenInfo info = new MonsterGenInfo();
            info.Code = Code;
            info.GenCount = GenCount;
            info.GenCountPerTick = GenCountPerTick;
            info.CoolTime = CoolTime;
            info.Delay = Delay;
            info.CurerntTime = CurerntTime;

            info.IsOverride = IsOverride;
            if(Override != null)
                info.Override = Override.Clone();

            return info;
        }
    }

    [Serializable]
    public class MonsterStatOverride
    {
        public float HP;
        public float Damage;
        public int EXP;
        public int Gold;

        public MonsterStatOverride() { }
        public MonsterStatOverride Clone()
        {
            return new MonsterStatOverride() { HP = HP, Damage = Damage, EXP = EXP, Gold = Gold };
        }
    }

    [Serializable]
    public class MonsterList
    {
        /// <summary>
        /// The list is private, so Add is the only way entries enter a MonsterList.
        /// </summary>
        List<MonsterGenInfo> _monsterList = new List<MonsterGenInfo>();

        public MonsterList() { }
        public MonsterList Clone()
        {
            MonsterList info = new MonsterList();
            for(int i=0; i< _monsterList.Count; i++)
                info._monsterList.Add(_monsterList[i].Clone());
            return info;
        }

        public MonsterGenInfo this[int i]
        {
            get
            {
                // An index at or past the end returns null instead of throwing, but a negative
                // index still reaches the List indexer and throws.
                if(i<_monsterList.Count)
                    return _monsterList[i];
                return null;
            }
        }

        public int Count
        {
            get
            {
                return _monsterList.Count;
            }
        }

        public void Add(MonsterGenInfo genInfo)
        {
            _monsterList.Add(genInfo);
        }

    }

    [Serializable]
    public class RewardList
    {
        /// <summary>
        /// code and chance are parallel lists. add and remove change both at the same index so the
        /// pairs stay aligned.
        /// </summary>
        List<Item.Code> code = null;
        public List<float> chance;

        public RewardList()
        {
            this.code = new List<Item.Code>();
            this.chance = new List<float>();
        }
        public Item.Code this[int index]
        {
            get
            {
                return this.code[index];
            }
        }
        public void remove(int index)
        {
            this.code.RemoveAt(index);
            this.chance.RemoveAt(index);
        }
        public void add(Item.Code code, float chance)
        {
            this.code.Add(code);
            this.chance.Add(chance);
        }
    }
    
    [Serializable]
    public class Reward
    {
        public Item.Code code;
        public int Number;
        public int Chance; // 퍼센트
    }

    [Serializable]
    public class Waves
    {
        public string mapName;
        public float WaveTime; // designer 웨이브간의 시간

        /// <summary>
        /// waves[n - 1] holds the spawn entries for wave number n.
        /// </summary>
        public List<MonsterList> waves = new List<MonsterList>();
        public Difficult difficult = new Difficult();
        public global::Reward<Item.Code> reward = new global::Reward<Item.Code>();
        public Dictionary<Unit.Code, MonsterStatOverride> statOverride = new Dictionary<Unit.Code, MonsterStatOverride>();

        public Waves() { }

        /// <summary>
        /// EmptyWave is one static instance shared by all Waves. It is returned for out-of-range
        /// indices so callers get a list with Count 0 instead of null.
        /// </summary>
        static MonsterList EmptyWave = new MonsterList();
        /// <summary>
        /// waveIndex 웨이브가 없으면 EmptyWave 리턴
        /// </summary>
        /// <param name="waveIndex"></param>
        /// <returns></returns>
        public MonsterList this[int waveIndex]
        {
            get
            {
                if (0 <= waveIndex && waveIndex < this.Count)
                    return this.waves[waveIndex];

                return EmptyWave;
            }
        }

        /// <summary>
        /// The result is a deep copy of the waves, difficulty, reward and overrides. Each cloned
        /// spawn entry gets its own Override object, separate from the entries in
        /// newInfo.statOverride.
        /// </summary>
        public Waves Clone()
        {
            Waves newInfo = new Waves();
            for (int i = 0; i < waves.Count; i++)
                newInfo.waves.Add(waves[i].Clone());

            newInfo.difficult = difficult.Clone();
            newInfo.reward = reward.Clone();

            foreach (var item in statOverride)
            {
                newInfo.statOverride.Add(item.Key, item.Value.Clone());
            }

            newInfo.mapName = mapName;
            newInfo.WaveTime = WaveTime;

            return newInfo;
        }

        public int Count
        {
            get
            {
                return this.waves.Count;
            }
        }

        /// <summary>
        /// Scans every spawn entry of every wave; with onlyBoss set, only units whose Grade is Boss
        /// are included. Drops for the same item code merge into one entry holding the highest
        /// chance. For example, chances of 0.1 and 0.3 for one code yield a single entry with 0.3.
        /// </summary>
        public List<Item.DropChance> getDropItems(bool onlyBoss = false)
        {
            List<Item.DropChance> dropItems = new List<Item.DropChance>();
            for (int i = 0; i < this.waves.Count; i++)
            {
                for (int j = 0; j < this.waves[i].Count; j++) // 몬스터 검색
                {
                    // 보스몬스터만 가져올때
                    if (UnitInfo.GetInfo(this.waves[i][j].Code).Grade == Unit.Grade.Boss && onlyBoss
                        || !onlyBoss)
                    {
                        List<Item.DropChance> monItem = UnitInfo.GetInfo(this.waves[i][j].Code).DropItems;
                        for (int k = 0; k < monItem.Count; k++)
                        {
                            // When no entry with this code exists yet, a fresh DropChance is used.
                            // It is seen as new because its Code still equals None, and it is then
                            // given the code and appended once.
                            var sameItem = dropItems.Find((x) => x.Code == monItem[k].Code) ?? new Item.DropChance();
                            sameItem.Chance = Mathf.Max(sameItem.Chance, monItem[k].Chance);

                            if (sameItem.Code == Item.Code.None)
                            {
                                sameItem.Code = monItem[k].Code;
                                dropItems.Add(sameItem);
                            }
                        }
                    }
                }
            }

            return dropItems;
        }
    }

    [Serializable]
    public class Difficult
    {
        /// <summary>
        /// These values come from the "HP%/W", "Damage%/W", "EXP%/W" and "Gold%/W" fields of a
        /// world's "Map" section.
        /// </summary>
        public float HPPerWave, DamagePerWave, ExpPerWave, GoldPerWave;

        public Difficult() { }
        public Difficult Clone()
        {
            return new Difficult() { HPPerWave = HPPerWave, DamagePerWave = DamagePerWave, ExpPerWave = ExpPerWave, GoldPerWave = GoldPerWave };
        }
    }
}
