/// <summary>
/// Options summed over the items a unit wears.
/// </summary>
public class CachedItemOption
{
    public float this[Option option]
    {
        get { throw new System.NotImplementedException(); }
    }

    public void clear()
    {
        throw new System.NotImplementedException();
    }

    public void setData(CharacterData data)
    {
        throw new System.NotImplementedException();
    }
}
