/// <summary>
/// Option values of projectiles and effects.
/// </summary>
public static class EffectInfo
{
    public static float Get(MagicBall effect, Option option, float defaultValue)
    {
        throw new System.NotImplementedException();
    }
}
