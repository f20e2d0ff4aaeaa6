using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buffs on a unit, with their durations and options. Each buff runs out in a coroutine on its
/// owner, which ends with the buff, or with the owner's object when that is put away or destroyed.
/// </summary>
public class CachedBuff
{
    public Unit owner;

    readonly Dictionary<Buff, BuffBase> buffs = new Dictionary<Buff, BuffBase>();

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
        owner.StartCoroutine(run(b));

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
    /// Runs the buff a frame at a time until its time is up. A buff taken off or replaced meanwhile
    /// (a bleeding hit may kill the owner, who then drops them all) is not run further.
    /// </summary>
    IEnumerator run(BuffBase b)
    {
        while (get(b.buff) == b)
        {
            yield return null;
            if (get(b.buff) == b && b.update(Time.deltaTime, owner) && get(b.buff) == b)
            {
                buffs.Remove(b.buff);
            }
        }
    }
}
