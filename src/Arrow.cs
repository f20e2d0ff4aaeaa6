/// <summary>
/// An arrow shot from a bow.
/// </summary>
public class Arrow : Projectile
{
}
