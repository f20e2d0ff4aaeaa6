/// <summary>
/// One buff on a unit: its value and options.
/// </summary>
public class BuffBase
{
    public float Value;

    public BuffBase setOption(Option option, float value)
    {
        throw new System.NotImplementedException();
    }
}
