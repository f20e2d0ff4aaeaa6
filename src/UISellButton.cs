/*
 * Double-click sell button. The first click swaps the sell label for the item's sell price, and a
 * reset swaps the labels back.
 */
using UnityEngine;
using TMPro;

public class UISellButton : UIDoubleClickButton
{
    public TextMeshPro priceText;
    public TextMeshPro sellText;

    protected override void onReset()
    {
        priceText.Disable();
        sellText.Enable();
    }

    protected override void onFirstClick()
    {
        base.onFirstClick();

        priceText.Enable();
        sellText.Disable();

        // The price comes from the player's item held by UIItemDetail, so that window must have an
        // item set before the first click.
        priceText.text = UI.Find<UIItemDetail>().playersItem.GetSellPrice().ToGold();
    }
}
