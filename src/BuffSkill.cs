using UnityEngine;

/// <summary>
/// An active skill that puts its buff on its owner: for the skill's Duration, with the skill's options
/// at its level, and its first option as the buff's value. The skill object is named after its skill
/// code and goes back to the pool once played.
/// </summary>
public class BuffSkill : MonoBehaviour, IActiveSkill
{
    public Buff buff;

    Unit owner;

    /// <summary>
    /// Handed its owner, the skill plays.
    /// </summary>
    public Unit Owner
    {
        get { return owner; }
        set { owner = value; play(); }
    }

    public void play()
    {
        PlayerBase player = (PlayerBase)owner;
        Skill.Code code = name.TryParse<Skill.Code>();
        CachedSkill.Entry entry = owner.skill[code];
        Skill.Info info = Skill.GetData(player.Class, player.Species, code);
        BuffBase applied = owner.buff.add(buff, entry[Option.Duration]);
        foreach (Skill.Option option in info.options.options)
        {
            applied.setOption(option.option, entry[option.option]);
        }
        applied.Value = entry[info.options[0].option];
        ObjectPool.Release(gameObject);
    }
}
