/*
 * Shop window listing the items sold for the current character's class in one slot tab, in 4
 * columns. It remembers the last class and tab. Reopening for the same class returns to that tab;
 * a different class, or a tab still at None, starts at Weapon. Tab clicks parse the tab's object
 * name as a slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class UIShop : UIWindow, UITabClickListener
{
    public UIScroll scroll;

    List<Item.Data> itemList;

    Unit.Class lastVisitedClass;
    Item.Slot lastVisitedTab;

    void Start()
    {

    }

    protected override void onShow()
    {
        scroll.Column = 4;
        scroll.Space = new Vector2(0, 0.2f);

        // The class is compared as an int because Character.Current.Class is an int here.
        if ((int)lastVisitedClass != Character.Current.Class || lastVisitedTab == Item.Slot.None)
        {
            showItem(Item.Slot.Weapon);
        }
        else
        {
            showItem(lastVisitedTab);
        }

        base.onShow();
    }

    void onClickItem(tk2dUIItem button)
    {
        var item = button.GetComponentInParent<UIShopListItem>();

        UI.Show<UIItemDetail>().setItem(item.code, 1, true);
    }

    protected override bool onHide()
    {
        UI.Find<UIMain>().skinedRoomPlayer.setCharacter(Character.Current);

        scroll.releaseAllItems();

        return base.onHide();
    }

    void showItem(Item.Slot slotType)
    {
        // Items are released before the new list is added, so switching tabs never mixes slots.
        scroll.releaseAllItems();

        itemList = Item.GetShopItemsForClass((Unit.Class)Character.Current.Class, slotType);

        for (int i = 0; i < itemList.Count; ++i)
        {
            scroll.addItem().GetComponent<UIShopListItem>().set(itemList[i].Code);
        }

        // These are recorded after the list is built, so onShow can restore the same view next
        // time.
        lastVisitedClass = (Unit.Class)Character.Current.Class;
        lastVisitedTab = slotType;
    }

    public void onClickTab(UITabItem item)
    {
        // Tab objects must be named after Item.Slot values for TryParse to find them.
        showItem(item.name.TryParse<Item.Slot>());
    }
}
