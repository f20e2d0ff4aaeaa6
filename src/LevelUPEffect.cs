/// <summary>
/// The effect over the hero on a level up.
/// </summary>
public class LevelUPEffect : Effect
{
}
