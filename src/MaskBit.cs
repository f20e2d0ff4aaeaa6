/// <summary>
/// A set of bits; adding a bit to no set starts one.
/// </summary>
public class MaskBit
{
    int bits;

    public static MaskBit operator +(MaskBit mask, int bit)
    {
        MaskBit result = new MaskBit();
        result.bits = (mask == null ? 0 : mask.bits) | bit;
        return result;
    }

    /// <summary>
    /// True when every bit of bit is in the set.
    /// </summary>
    public bool this[int bit]
    {
        get
        {
            return (bits & bit) == bit;
        }
    }
}
