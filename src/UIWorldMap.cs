/// <summary>
/// The world map: a button per level, named after the level. A tap on an unlocked one shows the
/// level's detail, whose start button starts the level.
/// </summary>
public class UIWorldMap : UIWindow
{
    protected override void onShow()
    {
        base.onShow();
        foreach (UILevelButton button in GetComponentsInChildren<UILevelButton>(true))
        {
            button.updateUI();
        }
    }

    public void onClickLevel(tk2dUIItem item)
    {
        string level = item.name;
        UI.Show<UIDungeonDetail>().set(level, () =>
        {
            hide();
            UI.Find<UIMain>().hide();
            GameMap.Start(level);
        });
    }
}
