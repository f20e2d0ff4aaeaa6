/// <summary>
/// The item after an upgrade, with the result shown.
/// </summary>
public class UIUpgradeResultSprite : UIItemSprite
{
    public void play(Item.UpgradeResult result)
    {
        throw new System.NotImplementedException();
    }
}
