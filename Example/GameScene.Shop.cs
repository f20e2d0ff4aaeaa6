// The shop's part of the scene: the item shop, the pet shop, the item detail and the character windows,
// and the room's buttons that open them (Shop, Pet, Character), with the gold shown in the room.
using System;
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildShop()
    {
        // Transform.Find needs Main/RoomGroup to exist already, so BuildMain must run before this.
        // Build calls it first; if the path were missing, Find would return null and .gameObject
        // would throw.
        GameObject room = ui.transform.Find("Main/RoomGroup").gameObject;
        GameObject gold = Node("Gold", room);
        gold.AddComponent<UIGold>().gold = Text("Text", gold, "");

        UIShop shop = Window<UIShop>("Shop");
        shop.scroll = ScrollList<UIScroll>(shop.gameObject, shop.gameObject, "ShopItem", typeof(UIShopListItem));
        // The cast holds because ScrollList added the item type UIShopListItem as the template.
        UIShopListItem entry = (UIShopListItem)shop.scroll.templete;
        entry.name = Text("Name", entry.gameObject, "");
        entry.price = Text("Price", entry.gameObject, "");
        entry.icon = Node("Icon", entry.gameObject, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        GameObject tabs = Node("Tabs", shop.gameObject, typeof(UITab));
        // Both tabs sit at y 2 and send onClickTab to the Tabs object that carries the UITab.
        Button("Weapon", tabs, tabs, "onClickTab", -2, 2).gameObject.AddComponent<UITabItem>();
        Button("Ring", tabs, tabs, "onClickTab", 0, 2).gameObject.AddComponent<UITabItem>();

        UIPet pet = Window<UIPet>("Pet");
        pet.scroll = ScrollList<UIScroll>(pet.gameObject, pet.gameObject, "PetItem", typeof(UIPetListItem));
        UIPetListItem petEntry = (UIPetListItem)pet.scroll.templete;
        petEntry.pet = Node("Spine", petEntry.gameObject, typeof(UISpineAnimation)).GetComponent<UISpineAnimation>();
        petEntry.itemName = Text("Name", petEntry.gameObject, "");
        petEntry.price = Text("Price", petEntry.gameObject, "");

        BuildItemDetail();

        UICharacterDetail character = Window<UICharacterDetail>("CharacterDetail");
        UIPlayerStat stat = character.playerStat = Node("Stat", character.gameObject, typeof(UIPlayerStat)).GetComponent<UIPlayerStat>();
        GameObject s = stat.gameObject;
        stat.level = Text("Level", s, "");
        stat.exp = GaugeBar("EXP", s);
        stat.hp = Text("HP", s, "");
        stat.mp = Text("MP", s, "");
        stat.str = Text("Str", s, "");
        stat.wiz = Text("Int", s, "");
        stat.dex = Text("Dex", s, "");
        stat.skillPoint = Text("SkillPoint", s, "");
        stat.strLabel = Text("STR", s, "STR");
        stat.wizLabel = Text("INT", s, "INT");
        stat.dexLabel = Text("DEX", s, "DEX");
        // Equip slots are made for indices 1, 2, 6, 7 and 8 only, named Equip1, Equip2 and so on.
        // Each slot's SlotIndex is its number, and itemSlots keeps that order.
        stat.itemSlots = Array.ConvertAll(new[] { 1, 2, 6, 7, 8 }, i =>
        {
            UIItemEquipSlot slot = Node("Equip" + i, s, typeof(UIItemEquipSlot)).GetComponent<UIItemEquipSlot>();
            slot.SlotIndex = i;
            slot.item = ItemView<UIItemSprite>("Item", slot.gameObject, true);
            return slot;
        });
        // With a null target, each bag entry's click goes to the inventory list itself. The
        // entry's own component is a plain UIGroup, and UIItemSlot is added next to it.
        UIInventory bag = character.inventory = ScrollList<UIInventory>(character.gameObject, null, "BagSlot", typeof(UIGroup));
        bag.templete.gameObject.AddComponent<UIItemSlot>().item = ItemView<UIItemSprite>("Item", bag.templete.gameObject, true);
        GameObject bags = Node("Bags", bag.gameObject, typeof(UITab));
        // The player stat panel holds the UITab of the inventory's Bags tab group.
        stat.tab = bags.GetComponent<UITab>();
        Button("Bag", bags, bags, "onClickTab", 0, 2.5f).gameObject.AddComponent<UITabItem>();

        // These buttons line up along y -3 at x -3, -1.5 and 0. The Dungeon button from BuildMain
        // sits at x 3 in the same room group.
        WindowButton("Shop", room, shop, -3, -3);
        WindowButton("Pet", room, pet, -1.5f, -3);
        WindowButton("Character", room, character, 0, -3);
    }

    /// <summary>
    /// Builds the item detail window: the current item, the before/after views for an upgrade, buy,
    /// upgrade and sell, and a one-column grid of option rows.
    /// </summary>
    static void BuildItemDetail()
    {
        UIItemDetail detail = Window<UIItemDetail>("ItemDetail");
        GameObject d = detail.gameObject;
        detail.layout = d.AddComponent<tk2dUILayout>();
        detail.currentItem = ItemView<UIItemDetailSprite>("Item", d, false);
        detail.upgradeBefore = ItemView<UIItemSprite>("Before", d, false);
        // The same Item/Before/Result pattern is used without level text, since level is false in
        // all three calls.
        detail.upgradeResult = ItemView<UIUpgradeResultSprite>("Result", d, false);
        detail.upgradeResult.resultText = Text("Text", detail.upgradeResult.gameObject, "");
        detail.maxText = Text("Max", d, "MAX").gameObject;
        tk2dUIItem buy = Button("Buy", d, d, "onBuy", -2, -3);
        detail.buyButton = buy.gameObject.AddComponent<UIBuyButton>();
        detail.buyButton.price = Text("Price", buy.gameObject, "");
        detail.upgradeObject = Node("UpgradeGroup", d);
        // The upgrade button sends onStartUpgrade to the detail window. Preview beside it sends
        // previewUpgrade.
        detail.upgradeButton = Button("Upgrade", detail.upgradeObject, d, "onStartUpgrade", 0, -3).gameObject.AddComponent<UIUpgradeButton>();
        Button("Preview", detail.upgradeObject, d, "previewUpgrade", 0, -2);
        detail.upgradingObject = Node("Upgrading", d);
        detail.upgradingGauge = GaugeBar("Gauge", detail.upgradingObject);
        // The upgrade gauge group starts hidden.
        detail.upgradingObject.SetActive(false);
        // Sell is built with no target, then made to send onClick to itself. UISellButton receives
        // that click and holds the detail window and onSell as its own target and method, which is
        // the same pattern WindowButton uses.
        tk2dUIItem sell = Button("Sell", d, null, "onClick", 2, -3);
        sell.sendMessageTarget = sell.gameObject;
        UISellButton sellButton = sell.gameObject.AddComponent<UISellButton>();
        sellButton.target = d;
        sellButton.method = "onSell";
        sellButton.priceText = Text("Price", sell.gameObject, "");
        sellButton.sellText = Text("Text", sell.gameObject, "Sell");
        detail.sellButton = sell.gameObject;
        detail.sellPrice = sellButton.priceText;
        detail.optionParent = Node("Options", d, typeof(UIGrid)).GetComponent<UIGrid>();
        // A column count of 1 stacks the option rows in a single column.
        detail.optionParent.column = 1;
        // Option is the row template; its 4 by 0.4 box and three texts are wired once here.
        detail.optionTemplete = Node("Option", detail.optionParent.gameObject, typeof(UIItemOption)).GetComponent<UIItemOption>();
        GameObject o = detail.optionTemplete.gameObject;
        Box(o, 4, 0.4f);
        detail.optionTemplete.label = Text("Name", o, "");
        detail.optionTemplete.value = Text("Value", o, "");
        detail.optionTemplete.upgradeValue = Text("Next", o, "");
    }

    /// <summary>A scroll list of type S in the parent; its entries, named entry, are clones of an item of
    /// that type whose click sends onClickItem to target (the list itself when null).</summary>
    static S ScrollList<S>(GameObject parent, GameObject target, string entry, Type item) where S : UIScroll
    {
        GameObject go = Node("List", parent);
        S scroll = go.AddComponent<S>();
        // A BoxCollider is never added here, so this relies on S bringing one. It is sized 8 by 4.
        go.GetComponent<BoxCollider>().size = new Vector3(8, 4, 0.1f);
        scroll.contentContainer = Node("Content", go);
        GameObject e = Node(entry, go);
        Box(e, 1.6f, 1);
        // target ?? go sends entry clicks to the list object when no target is given.
        Target(e.AddComponent<tk2dUIItem>(), target ?? go, "onClickItem");
        // AddComponent(Type) returns a Component, so the item type must derive from UIGroup or
        // this cast throws InvalidCastException.
        scroll.templete = (UIGroup)e.AddComponent(item);
        return scroll;
    }

    /// <summary>An item's look: its sprite, its skeleton for pets and, with level, its "+N" text.</summary>
    static T ItemView<T>(string name, GameObject parent, bool level) where T : UIItemSprite
    {
        T item = Node(name, parent, typeof(T)).GetComponent<T>();
        item.itemSprite = Node("Sprite", item.gameObject, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        item.itemSpine = Node("Spine", item.gameObject, typeof(UISpineAnimation)).GetComponent<UISpineAnimation>();
        // Only views made with level true get the Level text. Otherwise itemLevel is left unset.
        if (level) item.itemLevel = Text("Level", item.gameObject, "");
        return item;
    }

    /// <summary>A gauge with its bar.</summary>
    static UIGauge GaugeBar(string name, GameObject parent)
    {
        UIGauge gauge = Node(name, parent, typeof(UIGauge)).GetComponent<UIGauge>();
        // The bar is a child sprite of the gauge.
        gauge.bar = Node("Bar", gauge.gameObject, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        return gauge;
    }

    /// <summary>A button at (x, y) in its parent that shows the window.</summary>
    static void WindowButton(string name, GameObject parent, UIWindow window, float x, float y)
    {
        // The button first sends onClick to itself. UIShowButton, added to the same object, gets
        // that message and holds the window to show.
        tk2dUIItem button = Button(name, parent, null, "onClick", x, y);
        button.sendMessageTarget = button.gameObject;
        button.gameObject.AddComponent<UIShowButton>().target = window;
    }
}
