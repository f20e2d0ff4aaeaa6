using System.Collections.Generic;

/// <summary>
/// Rewards to draw from: each entry is an item with a chance and an amount.
/// </summary>
public class Reward<T>
{
    public class Entry
    {
        public T item;
        public float chance;
        public int count;
    }

    List<Entry> entries = new List<Entry>();

    public int Count
    {
        get
        {
            return entries.Count;
        }
    }

    public Entry this[int index]
    {
        get
        {
            return entries[index];
        }
    }

    public void add(T item, float chance, int count)
    {
        entries.Add(new Entry { item = item, chance = chance, count = count });
    }

    /// <summary>
    /// A new list holding the same entries.
    /// </summary>
    public Reward<T> Clone()
    {
        Reward<T> clone = new Reward<T>();
        clone.entries.AddRange(entries);
        return clone;
    }

    /// <summary>
    /// A new list holding copies of the entries.
    /// </summary>
    public Reward<T> DeepClone()
    {
        Reward<T> clone = new Reward<T>();
        foreach (Entry e in entries)
        {
            clone.add(e.item, e.chance, e.count);
        }
        return clone;
    }

    public void shuffle()
    {
        for (int i = entries.Count - 1; 0 < i; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            Entry e = entries[i];
            entries[i] = entries[j];
            entries[j] = e;
        }
    }

    /// <summary>
    /// Draws one entry, each weighted by its chance, and takes it out of the list.
    /// </summary>
    public Entry chooseAndRemove()
    {
        float total = 0;
        foreach (Entry e in entries)
        {
            total += e.chance;
        }
        float pick = UnityEngine.Random.Range(0f, total);
        int index = entries.Count - 1;
        for (int i = 0; i < entries.Count; i++)
        {
            pick -= entries[i].chance;
            if (pick < 0)
            {
                index = i;
                break;
            }
        }
        Entry chosen = entries[index];
        entries.RemoveAt(index);
        return chosen;
    }
}
