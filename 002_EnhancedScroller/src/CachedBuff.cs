using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buffs on a unit, with their durations and options. While it holds buffs it follows the
/// engine's frames (Engine.Tick) to run them out; once empty, or once its owner is destroyed, it
/// lets go of the frames again.
/// </summary>
public class CachedBuff
{
    public Unit owner;

    readonly Dictionary<Buff, BuffBase> buffs = new Dictionary<Buff, BuffBase>();
    readonly List<BuffBase> updating = new List<BuffBase>();
    bool ticking;

    /// <summary>
    /// The option summed over the buffs on the unit; 0 when none sets it.
    /// </summary>
    public float this[Option option]
    {
        get
        {
            float sum = 0;
            foreach (BuffBase b in buffs.Values)
            {
                sum += b.getOption(option);
            }
            return sum;
        }
    }

    public BuffBase add(Buff buff, float duration)
    {
        return add(buff, 0, duration);
    }

    /// <summary>
    /// Puts the buff on the unit for duration seconds, replacing the same buff if it is already
    /// on, and tells the owner. The buff is stored before the owner hears of it, so the owner may
    /// take it off again (bosses refuse Slow); it is returned either way.
    /// </summary>
    public BuffBase add(Buff buff, float value, float duration)
    {
        BuffBase b = new BuffBase();
        b.buff = buff;
        b.Value = value;
        b.duration = duration;
        buffs[buff] = b;

        if (!ticking)
        {
            ticking = true;
            Engine.Tick += update;
        }

        owner.OnAttachBuff(buff);
        return b;
    }

    public bool has(Buff buff)
    {
        return buffs.ContainsKey(buff);
    }

    /// <summary>
    /// The buff on the unit; null when it is not on.
    /// </summary>
    public BuffBase get(Buff buff)
    {
        BuffBase b;
        buffs.TryGetValue(buff, out b);
        return b;
    }

    public void remove(Buff buff)
    {
        buffs.Remove(buff);
    }

    public void removeAll()
    {
        buffs.Clear();
    }

    /// <summary>
    /// One frame of dt seconds for every buff; buffs whose time is up come off. A buff taken off
    /// or replaced during the frame (a bleeding hit may kill the owner, who then drops them all)
    /// is not run further.
    /// </summary>
    void update(float dt)
    {
        // A destroyed owner, or one whose object was destroyed, has nothing left to run buffs on.
        if (owner == null || owner.gameObject == null)
        {
            buffs.Clear();
        }

        updating.Clear();
        updating.AddRange(buffs.Values);
        for (int i = 0; i < updating.Count; i++)
        {
            BuffBase b = updating[i];
            if (get(b.buff) == b && b.update(dt, owner) && get(b.buff) == b)
            {
                buffs.Remove(b.buff);
            }
        }
        updating.Clear();

        if (buffs.Count == 0)
        {
            ticking = false;
            Engine.Tick -= update;
        }
    }
}
