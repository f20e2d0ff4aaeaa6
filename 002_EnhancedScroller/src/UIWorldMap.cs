/// <summary>
/// The world map with its level buttons.
/// </summary>
public class UIWorldMap : UIWindow
{
    public void onClickLevel(tk2dUIItem item)
    {
        throw new System.NotImplementedException();
    }
}
