using TMPro;

/// <summary>
/// The item after an upgrade, with the result shown.
/// </summary>
public class UIUpgradeResultSprite : UIItemSprite
{
    public TextMeshPro resultText;

    /// <summary>
    /// Shows the result by name: "Level Up", "Level Keep", "Level Down" or "Stash".
    /// </summary>
    public void play(Item.UpgradeResult result)
    {
        resultText.text = result.ToString().UpperToSpace();
    }
}
