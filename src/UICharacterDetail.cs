/// <summary>
/// The character window: stats, equipped items and the bag.
/// </summary>
public class UICharacterDetail : UIWindow
{
    public UIPlayerStat playerStat;
    public UIInventory inventory;

    /// <summary>
    /// The bag's slots show themselves as they are enabled (UIItemSlot); the inventory is not
    /// updated here, since it looks its slots up once and makes them in its Start, after this.
    /// </summary>
    protected override void onShow()
    {
        base.onShow();
        updateStat();
    }

    /// <summary>
    /// Shows the hero and the bag again after a sale or an upgrade.
    /// </summary>
    public void updateUI()
    {
        updateStat();
        inventory.updateUI();
    }

    /// <summary>
    /// The hero's item options are summed again first, as its gear may have changed in the shop.
    /// </summary>
    void updateStat()
    {
        GameMap.Player.item.setData(GameMap.Player.getData());
        playerStat.updateUI();
    }
}
