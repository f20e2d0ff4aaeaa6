/// <summary>
/// A spent shell thrown from a gun.
/// </summary>
public class EmptyBullet : Effect
{
}
