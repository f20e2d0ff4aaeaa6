/// <summary>
/// Gunner hero.
/// </summary>
public class PlayerGunner : PlayerBase
{
}
