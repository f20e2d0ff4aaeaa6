/*
 * Pet shop window. On every show, it refills the scroll in 4 columns with pets sold for the
 * current character's class. Clicking a pet opens the item detail window with a count of 1. Hiding
 * restores the room player's look and releases the list items back to the scroll.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class UIPet : UIWindow
{
    public UIScroll scroll;

    List<Item.Data> itemList;

    Unit.Class lastVisitedClass;

    void Start()
    {

    }

    protected override void onShow()
    {
        scroll.Column = 4;
        scroll.Space = new Vector2(0, 0.2f);
        // Items are released before refilling, so each show builds the list from scratch.
        scroll.releaseAllItems();

        itemList = Item.GetShopItemsForClass((Unit.Class)Character.Current.Class, Item.Slot.Pet);

        for (int i = 0; i < itemList.Count; ++i)
        {
            scroll.addItem().GetComponent<UIPetListItem>().set(itemList[i].Code);
        }

        lastVisitedClass = (Unit.Class)Character.Current.Class;

        base.onShow();
    }

    void onClickItem(tk2dUIItem button)
    {
        var item = button.GetComponentInParent<UIPetListItem>();

        UI.Show<UIItemDetail>().setItem(item.code, 1, true);
    }

    protected override bool onHide()
    {
        // The room player is reset from the current character when the window closes.
        UI.Find<UIMain>().skinedRoomPlayer.setCharacter(Character.Current);

        scroll.releaseAllItems();

        return base.onHide();
    }
}
