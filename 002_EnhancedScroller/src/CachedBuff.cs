/// <summary>
/// The buffs on a unit, with their durations and options.
/// </summary>
public class CachedBuff
{
    public Unit owner;

    public float this[Option option]
    {
        get { throw new System.NotImplementedException(); }
    }

    public BuffBase add(Buff buff, float duration)
    {
        throw new System.NotImplementedException();
    }

    public BuffBase add(Buff buff, float value, float duration)
    {
        throw new System.NotImplementedException();
    }

    public bool has(Buff buff)
    {
        throw new System.NotImplementedException();
    }

    public BuffBase get(Buff buff)
    {
        throw new System.NotImplementedException();
    }

    public void remove(Buff buff)
    {
        throw new System.NotImplementedException();
    }

    public void removeAll()
    {
        throw new System.NotImplementedException();
    }
}
