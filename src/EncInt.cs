/// <summary>
/// An int value holder.
/// </summary>
public struct EncInt
{
    /// <summary>
    /// The int it holds, read and written unchanged through Value and both implicit conversions, so
    /// the struct can stand where an int does.
    /// </summary>
    int value;

    public int Value
    {
        get { return value; }
        set { this.value = value; }
    }

    public static implicit operator EncInt(int v)
    {
        return new EncInt { value = v };
    }

    public static implicit operator int(EncInt v)
    {
        return v.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
