/// <summary>
/// A float value holder.
/// </summary>
public struct EncFloat
{
    /// <summary>
    /// The float it holds; both conversions pass it in and out unchanged, so the struct stands in
    /// for a float.
    /// </summary>
    float value;

    public static implicit operator EncFloat(float v)
    {
        return new EncFloat { value = v };
    }

    public static implicit operator float(EncFloat v)
    {
        return v.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
