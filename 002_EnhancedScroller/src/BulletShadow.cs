/// <summary>
/// The tracer of a bullet, from the muzzle to where it hit.
/// </summary>
public class BulletShadow : Effect
{
    protected override void onParams(params object[] objects)
    {
        throw new System.NotImplementedException();
    }
}
