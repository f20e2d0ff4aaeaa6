/// <summary>
/// Thief hero.
/// </summary>
public class PlayerThief : PlayerBase
{
}
