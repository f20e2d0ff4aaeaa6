/// <summary>
/// PlayerPrefs keys.
/// </summary>
public static class Key
{
    public const string JoystickType = "JoystickType";
}
