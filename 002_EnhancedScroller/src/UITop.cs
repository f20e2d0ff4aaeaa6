/// <summary>
/// The top bar during a level: weapon swap, reload and the level-complete button.
/// </summary>
public class UITop : UIBase
{
    public void reset()
    {
        throw new System.NotImplementedException();
    }

    public void hideCompleteButton()
    {
        throw new System.NotImplementedException();
    }

    public void onClickSwap(tk2dUIItem item)
    {
        throw new System.NotImplementedException();
    }

    public void onClickReload(tk2dUIItem item)
    {
        throw new System.NotImplementedException();
    }
}
