/// <summary>
/// The character window: stats, equipped items and the bag.
/// </summary>
public class UICharacterDetail : UIWindow
{
    public void updateUI()
    {
        throw new System.NotImplementedException();
    }
}
