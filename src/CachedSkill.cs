using System.Collections.Generic;

/// <summary>
/// A unit's skills: each one's level, values and cooldown.
/// </summary>
public class CachedSkill
{
    /// <summary>
    /// One skill as the unit has it: its level, its value at that level and its options at that
    /// level. A skill the unit lacks, or one still at level 0, reads 0 everywhere.
    /// </summary>
    public class Entry
    {
        readonly Skill.Info info;
        readonly int level;
        readonly float totalValue;

        internal Entry(Skill.Info info, int level, float totalValue)
        {
            this.info = info;
            this.level = level;
            this.totalValue = totalValue;
        }

        public int Level
        {
            get { return level; }
        }

        public float TotalValue
        {
            get { return totalValue; }
        }

        /// <summary>
        /// The option's value at the skill's level: its base value plus its per-level value for
        /// each level above 1, as items count it; 0 for an option the skill doesn't have.
        /// </summary>
        public float this[Option option]
        {
            get
            {
                if (info == null || level <= 0)
                {
                    return 0;
                }
                Skill.Option o = info.options[option];
                return o == null ? 0 : o.baseValue + o.valuePerLevel * (level - 1);
            }
        }
    }

    CharacterData data;
    readonly Dictionary<Skill.Code, Entry> entries = new Dictionary<Skill.Code, Entry>();

    /// <summary>
    /// Seconds left for each skill still cooling down; a ready skill has no entry.
    /// </summary>
    readonly Dictionary<Skill.Code, float> leftCoolDowns = new Dictionary<Skill.Code, float>();
    readonly List<Skill.Code> coolingCodes = new List<Skill.Code>();

    /// <summary>
    /// The skill as the unit has it, read from the character's data on first use and kept until
    /// ClearCache. A unit with no character data, such as a monster, has every skill at level 0.
    /// </summary>
    public Entry this[Skill.Code code]
    {
        get
        {
            Entry entry;
            if (!entries.TryGetValue(code, out entry))
            {
                entry = createEntry(code);
                entries.Add(code, entry);
            }
            return entry;
        }
    }

    Entry createEntry(Skill.Code code)
    {
        Skill.Info info = data == null ? null : Skill.GetData(data.Class, data.Species, code);
        if (info == null)
        {
            return new Entry(null, 0, 0);
        }

        int level;
        data._skills.TryGetValue((int)code, out level);
        return new Entry(info, level, Skill.GetValue(data.Class, data.Species, code, level));
    }

    /// <summary>
    /// Reads skills from the character from now on. With reset, every cooldown is also cleared, as
    /// for a fresh start.
    /// </summary>
    public void loadSkillData(CharacterData data, bool reset)
    {
        this.data = data;
        ClearCache();
        if (reset)
        {
            resetAllCoolDown();
        }
    }

    /// <summary>
    /// Drops the cached levels and values, so the next read takes them from the character again;
    /// cooldowns are kept.
    /// </summary>
    public void ClearCache()
    {
        entries.Clear();
    }

    /// <summary>
    /// Counts every running cooldown down by time; one that reaches 0 is over. Every caller passes
    /// all as true; false is counted the same way.
    /// </summary>
    public void reduceCoolDown(float time, bool all)
    {
        coolingCodes.Clear();
        coolingCodes.AddRange(leftCoolDowns.Keys);
        for (int i = 0; i < coolingCodes.Count; i++)
        {
            float left = leftCoolDowns[coolingCodes[i]] - time;
            if (left > 0)
            {
                leftCoolDowns[coolingCodes[i]] = left;
            }
            else
            {
                leftCoolDowns.Remove(coolingCodes[i]);
            }
        }
    }

    /// <summary>
    /// Starts the skill's full cooldown, as getCoolDown gives it.
    /// </summary>
    public void fillLeftCoolDown(Skill.Code code)
    {
        leftCoolDowns[code] = getCoolDown(code);
    }

    public void resetAllCoolDown()
    {
        leftCoolDowns.Clear();
    }

    /// <summary>
    /// Seconds until the skill can be used again; 0 when it is ready.
    /// </summary>
    public float getLeftCoolDown(Skill.Code code)
    {
        float left;
        leftCoolDowns.TryGetValue(code, out left);
        return left;
    }

    /// <summary>
    /// The skill's CoolDown option at its level, shortened by the ReduceCoolDown skill's total as
    /// a fraction: 20 seconds with 0.1 gives 18.
    /// </summary>
    public float getCoolDown(Skill.Code code)
    {
        return this[code][Option.CoolDown] * (1 - this[Skill.Code.ReduceCoolDown].TotalValue);
    }
}
