using System;

public static class EnumUtil
{
    /// <summary>
    /// Calls action with each value of the enum, in declaration order.
    /// </summary>
    public static void Loop<T>(Action<T> action)
    {
        foreach (T value in Enum.GetValues(typeof(T)))
        {
            action(value);
        }
    }
}
