using UnityEngine;

/// <summary>
/// The top bar during a level: weapon swap, reload and the level-complete button.
/// </summary>
public class UITop : UIBase
{
    public GameObject completeButton;

    /// <summary>
    /// Back to how a level starts: hidden, with no complete button.
    /// </summary>
    public void reset()
    {
        hideCompleteButton();
        gameObject.SetActive(false);
    }

    public void hideCompleteButton()
    {
        completeButton.SetActive(false);
    }

    /// <summary>
    /// Leaves the cleared level for the main menu.
    /// </summary>
    void onClickComplete(tk2dUIItem item)
    {
        UI.Find<UIReward>().hide();
        GameMap.Clear();
        UserData.SaveAll();
        UI.Show<UIMain>();
    }

    public void onClickSwap(tk2dUIItem item)
    {
        GameMap.Player.trySwapWeapon();
    }

    /// <summary>
    /// Refills the equipped weapon's bullets.
    /// </summary>
    public void onClickReload(tk2dUIItem item)
    {
        WeaponBase weapon = GameMap.Player.EquiptedWeapon;
        weapon.Durability = weapon.MaxDurability;
    }
}
