/// <summary>
/// A coin dropped on the field.
/// </summary>
public class Gold : FieldItemBase
{
    /// <summary>
    /// Coin values, largest first.
    /// </summary>
    public static int[] Types = new int[] { 100, 10, 1 };

    public int Value;
}
