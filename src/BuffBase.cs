using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One buff on a unit: its value and options.
/// </summary>
public class BuffBase
{
    /// <summary>
    /// What the buff was added with: the damage a Bleeding deals over its duration, or what a
    /// MagicArmor has left to absorb; 0 when added without a value.
    /// </summary>
    public float Value;

    internal Buff buff;
    internal float duration;
    internal float elapsed;
    int bleedingTicks;

    readonly Dictionary<Option, float> options = new Dictionary<Option, float>();

    public BuffBase setOption(Option option, float value)
    {
        options[option] = value;
        return this;
    }

    /// <summary>
    /// The option's value set on this buff; 0 when not set.
    /// </summary>
    internal float getOption(Option option)
    {
        float value;
        options.TryGetValue(option, out value);
        return value;
    }

    /// <summary>
    /// Advances the buff by dt seconds on its owner and tells whether its duration has run out.
    /// A Bleeding deals its value in equal hits spread over the duration, one about every second
    /// (3 hits over 3 seconds), and the hits still due land when it runs out.
    /// </summary>
    internal bool update(float dt, Unit owner)
    {
        elapsed += dt;
        bool over = duration <= elapsed;

        if (buff == Buff.Bleeding)
        {
            int ticks = Mathf.Max(1, Mathf.RoundToInt(duration));
            // Hits stop once the owner is dead: a hit on a dead unit would run its death again.
            while (bleedingTicks < ticks && 0 < owner.HP && (over || duration / ticks * (bleedingTicks + 1) <= elapsed))
            {
                bleedingTicks++;
                bleed(owner, Value / ticks);
            }
        }

        return over;
    }

    /// <summary>
    /// A bleeding hit on the owner's body. No one else is known to the buff, so the owner stands
    /// as the attacker.
    /// </summary>
    void bleed(Unit owner, float value)
    {
        Damage damage = new Damage();
        damage.value = value;
        damage.attacker = owner;
        damage.collider = owner.BodyCollider;
        damage.hitPoint = owner.transform.position;
        owner.takeDamage(damage);
    }
}
