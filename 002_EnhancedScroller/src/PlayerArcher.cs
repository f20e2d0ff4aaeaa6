/// <summary>
/// Archer hero.
/// </summary>
public class PlayerArcher : PlayerBase
{
}
