/*
 * Works the room's windows through the UI by clicking tk2dUIItem objects by name. Room builds a
 * game and creates a character through the slot, species and class pages, then sets its gold. Buy
 * opens the item detail for a code and clicks Buy. Toast reads the message that was shown. Bag
 * lists the codes in the 25 bag slots. Purchases fill the character's slots first: 1 and 2 for
 * weapons, 6 and 7 for rings, 8 for the pet. Anything else goes to the bag.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The shop, the pets, the item detail, the bag and the character window, from the example's room.</summary>
public class ShopTests
{
    static void Click(string name) => GameScene.Find<tk2dUIItem>(name).SimulateClick();

    static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
    }

    /// <summary>The example started, a character made through its pages and its room entered, with that gold.</summary>
    static void Room(Unit.Species species, Unit.Class Class, int gold, int slot = 0)
    {
        // Only slot 0 starts a fresh game. A higher slot adds a character to the game already
        // running.
        if (slot == 0)
        {
            Fresh.Game();
            GameScene.Build();
            Engine.Run(0.5f);
        }
        Click("Slot" + slot);
        Click(species.ToString());
        Click(Class.ToString());
        // The slot is clicked a second time, after species and class, to enter the room with the
        // new character.
        Click("Slot" + slot);
        Engine.Run(0.5f);
        Inventory.Gold = gold;
    }

    static string[] Names<T>(UIWindow window, System.Func<T, TMP_Text> text) where T : UIScrollItem
        => window.GetComponentsInChildren<T>().Select(e => text(e).text).ToArray();

    static void Buy(Item.Code code)
    {
        UI.Show<UIItemDetail>().setItem(code, 1, true);
        Click("Buy");
    }

    static int[] Bag() => Enumerable.Range(0, 25).Select(i => Inventory.Get(i).Code).Where(c => c != 0).ToArray();

    /// <summary>
    /// Returns null when there is no Toast object.
    /// </summary>
    static string Toast() => GameScene.Find<UIHudToast>("Toast")?.text.text;

    [Fact]
    public void The_shop_lists_the_class_items_by_tab_buys_into_the_hands_and_the_bag_sells_back()
    {
        Room(Unit.Species.Human, Unit.Class.Gunner, 3000);
        CharacterData hero = Character.Current;
        // The default weapon's ID is kept so the check below can confirm it moved to slot 2 after
        // the purchase.
        int defaultWeapon = hero.getSlot(1).UniqueID;

        Click("Shop");
        UIShop shop = UI.Find<UIShop>();
        Assert.Equal(new[] { "Revolver", "Shot Gun", "AWP", "Mini Gun", "Flame Shot" }, Names<UIShopListItem>(shop, e => e.name));
        Assert.Equal("$ 1,500", shop.GetComponentsInChildren<UIShopListItem>()[2].price.text);

        Click("ShopItem");
        UIItemDetail detail = UI.Find<UIItemDetail>();
        Assert.Equal("Revolver", detail.title.text);
        Assert.Equal("$ 100", detail.buyButton.price.text);
        // A detail opened from the shop shows neither the sell button nor the upgrade button.
        Assert.False(detail.sellButton.activeSelf || detail.upgradeButton.gameObject.activeSelf);
        Click("Buy");
        Assert.False(detail.gameObject.activeSelf);
        // 3000 - 100 for the Revolver = 2900.
        Assert.Equal("2900", UI.Find<UIGold>().gold.text);
        Assert.Equal((int)Item.Code.Revolver, hero.getSlot(1).Code);
        // The new Revolver takes slot 1 and the default weapon moves down to slot 2.
        Assert.Equal(defaultWeapon, hero.getSlot(2).UniqueID);

        Click("Ring");
        Assert.Equal(new[] { "Power Ring" }, Names<UIShopListItem>(shop, e => e.name));
        Escape();
        Click("Shop");
        // The Ring tab is still selected after the shop is closed and opened again.
        Assert.Equal(new[] { "Power Ring" }, Names<UIShopListItem>(shop, e => e.name));
        Escape();

        Click("Pet");
        UIPet pet = UI.Find<UIPet>();
        Assert.Equal(new[] { "$ 1,000", "$ 2,500" }, Names<UIPetListItem>(pet, e => e.price));
        Assert.Equal(new[] { "Genie", "Fairy" }, pet.GetComponentsInChildren<SkeletonAnimation>().Select(s => s.skeletonDataAsset.name));
        Escape();

        Inventory.Add((int)Item.Code.AWP, 3);
        Click("Character");
        Engine.Run(0.5f);
        Click("BagSlot");
        // The AWP added at 3 shows as "+2" in epic grade colour, with four options. Its Damage
        // reads 76 now and 84 after an upgrade.
        Assert.Equal("AWP<#FFC6C6> +2", detail.title.text);
        Assert.Equal(Item.GradeColor.Epic, detail.title.color);
        UIItemOption damage = detail.optionParent.GetComponentsInChildren<UIItemOption>().First();
        Assert.Equal(4, detail.optionParent.GetComponentsInChildren<UIItemOption>().Length);
        Assert.Equal(("Damage", "76", "> 84"), (damage.label.text, damage.value.text, damage.upgradeValue.text));
        Assert.False(detail.buyButton.gameObject.activeSelf);

        Click("Sell");
        Assert.Equal("$ 750", detail.sellButton.GetComponent<UISellButton>().priceText.text);
        // The first Sell click only shows the 750 price, and gold is unchanged.
        Assert.Equal(2900, Inventory.Gold);
        Click("Sell");
        // The second click completes the sale: 2900 + 750 = 3650. The slot is emptied and the
        // detail closes.
        Assert.Equal(3650, Inventory.Gold);
        Assert.True(Inventory.IsEmpty(Inventory.Get(0)));
        Assert.False(detail.gameObject.activeSelf);
        Assert.False(GameScene.Find<UIItemSlot>("BagSlot").item.gameObject.activeSelf);
    }

    [Fact]
    public void Buying_needs_gold_and_a_free_bag_slot_then_equips_where_class_level_and_free_slots_allow()
    {
        Room(Unit.Species.Human, Unit.Class.Gunner, 250);
        CharacterData hero = Character.Current;
        Buy(Item.Code.PowerRing);
        Assert.Equal("Not enough gold", Toast());
        // With 250 gold the Power Ring is refused, gold stays the same and ring slot 6 stays
        // empty.
        Assert.Equal(250, Inventory.Gold);
        Assert.False(hero.isEquip(6));

        Inventory.Gold = 10000;
        for (int i = 0; i < 25; i++) Inventory.Add((int)Item.Code.Hand, 1);
        Buy(Item.Code.PowerRing);
        // With all 25 bag slots full the purchase is refused and no gold is taken.
        Assert.Equal("The bag is full", Toast());
        Assert.Equal(10000, Inventory.Gold);
        for (int i = 0; i < 25; i++) Inventory.Get(i).Clear();

        int first = hero.getSlot(1).UniqueID;
        Buy(Item.Code.Revolver);
        int second = hero.getSlot(1).UniqueID;
        Buy(Item.Code.Revolver);
        Assert.Equal(second, hero.getSlot(2).UniqueID);
        // The second Revolver pushes the first purchase down to slot 2, and the default weapon is
        // no longer in slot 1.
        Assert.NotEqual(first, hero.getSlot(1).UniqueID);
        Buy(Item.Code.PowerRing);
        Buy(Item.Code.PowerRing);
        Buy(Item.Code.PowerRing);
        // Two rings fill slots 6 and 7, so the third one goes to the bag.
        Assert.True(hero.isEquip(6) && hero.isEquip(7));
        Buy(Item.Code.ShotGun);
        Buy(Item.Code.WoodenBow);
        Buy(Item.Code.Genie);
        Assert.Equal((int)Item.Code.Genie, hero.getSlot(8).Code);
        int[] bag = { (int)Item.Code.Revolver, (int)Item.Code.PowerRing, (int)Item.Code.ShotGun, (int)Item.Code.WoodenBow };
        // The bag holds what did not fit: the extra Revolver, the third ring, the Shot Gun and the
        // Wooden Bow.
        Assert.Equal(bag, Bag());
        // The gold spent is 2 Revolvers at 100, 3 rings at 300, the Shot Gun at 400, the Bow at
        // 100 and the Genie at 1000.
        Assert.Equal(10000 - 200 - 900 - 400 - 100 - 1000, Inventory.Gold);
    }

    [Fact]
    public void Sell_price_is_half_the_price_and_upgrades_roll_up_by_the_item_chance_never_down_from_level_1()
    {
        // A Revolver sells for 50, half its 100 price, and a Hand sells for 1. At level 3 the
        // Revolver's upgrade costs 150.
        Assert.Equal(50, new ItemSlot { Code = (int)Item.Code.Revolver, Level = 5 }.GetSellPrice());
        Assert.Equal(1, new ItemSlot { Code = (int)Item.Code.Hand, Level = 1 }.GetSellPrice());
        Assert.Equal(150, new ItemSlot { Code = (int)Item.Code.Revolver, Level = 3 }.GetUpgradePrice());

        Random.InitState(7);
        // At level 5 the 0.42 that does not level up splits 0.6, 0.3 and 0.1 into keep, down and
        // stash. At level 1 the 0.1 splits into 0.09 keep and 0.01 stash, with no level down. Each
        // share is measured over 5000 rolls from a fixed seed.
        foreach (var (level, up, keep, down, stash) in new[] { (1, 0.9f, 0.09f, 0f, 0.01f), (5, 0.58f, 0.252f, 0.126f, 0.042f) })
        {
            ItemSlot slot = new ItemSlot { Code = (int)Item.Code.Revolver, Level = level };
            var rolls = Enumerable.Range(0, 5000).Select(i => slot.SimulationUpgrade()).ToList();
            float Share(Item.UpgradeResult r) => rolls.Count(x => x == r) / 5000f;
            Assert.Equal(up, Share(Item.UpgradeResult.LevelUp), 0.02f);
            Assert.Equal(keep, Share(Item.UpgradeResult.LevelKeep), 0.02f);
            Assert.Equal(down, Share(Item.UpgradeResult.LevelDown), 0.02f);
            Assert.Equal(stash, Share(Item.UpgradeResult.Stash), 0.01f);
        }
        Assert.DoesNotContain(Item.UpgradeResult.LevelDown, Enumerable.Range(0, 2000).Select(i => new ItemSlot { Code = (int)Item.Code.Revolver, Level = 1 }.SimulationUpgrade()));
    }

    [Fact]
    public void Upgrading_checks_gold_fills_the_gauge_then_charges_applies_the_roll_and_saves()
    {
        Room(Unit.Species.Human, Unit.Class.Gunner, 40);
        Inventory.Add((int)Item.Code.Revolver, 1);
        Click("Character");
        Engine.Run(0.5f);
        Click("BagSlot");
        UIItemDetail detail = UI.Find<UIItemDetail>();
        Click("Upgrade");
        Assert.Equal("Not enough gold", Toast());
        // With 40 gold the upgrade is refused and the gauge does not appear.
        Assert.False(detail.upgradingObject.activeSelf);

        Inventory.Gold = 1000;
        Random.InitState(1);
        Click("Upgrade");
        Engine.Run(1.4f);
        Assert.True(detail.upgradingObject.activeSelf);
        // While the gauge fills over the first 1.4 s no gold is taken. By 1.6 s the cost of 50 has
        // been charged and the Level Up roll applied.
        Assert.Equal(1000, Inventory.Gold);
        Engine.Run(0.2f);
        Assert.Equal(2, Inventory.Get(0).Level);
        Assert.Equal(950, Inventory.Gold);
        Assert.Equal("Level Up", detail.upgradeResult.resultText.text);
        Engine.Run(1.5f);
        // At level 2 the title and the bag slot both read "+1".
        Assert.Equal("Revolver<#FFE2E2> +1", detail.title.text);
        Assert.Equal("+1", GameScene.Find<UIItemSlot>("BagSlot").item.itemLevel.text);

        // Seed 12 rolls Stash: the cost of 100 at level 2 is charged, the item leaves the bag and
        // the detail closes.
        Random.InitState(12);
        Click("Upgrade");
        Engine.Run(1.6f);
        Assert.Equal("Stash", detail.upgradeResult.resultText.text);
        Assert.True(Inventory.IsEmpty(Inventory.Get(0)));
        Assert.Equal(850, Inventory.Gold);
        Engine.Run(1.5f);
        Assert.False(detail.gameObject.activeSelf);

        Fresh.Restart(typeof(Inventory), typeof(DB));
        Inventory.Load();
        // After statics are reset, the 850 gold reads back from the save.
        Assert.Equal(850, Inventory.Gold);
    }

    [Fact]
    public void The_character_window_shows_the_hero_stats_with_item_bonuses_and_marks_the_class_main_stat()
    {
        Room(Unit.Species.Human, Unit.Class.Warrior, 1000);
        Click("Shop");
        Click("Ring");
        Click("ShopItem");
        Click("Buy");
        Escape();
        Character.Current.Exp = 10;
        Click("Character");
        Engine.Run(0.5f);
        UIPlayerStat stat = UI.Find<UIPlayerStat>();
        // A level 1 warrior with a Power Ring shows Str as "10+2", the ring adding 2 to the base
        // 10.
        Assert.Equal(new[] { "1", "140", "50", "10+2", "10", "10", "0" }, new[] { stat.level, stat.hp, stat.mp, stat.str, stat.wiz, stat.dex, stat.skillPoint }.Select(t => t.text));
        Assert.Equal(10f / GameMap.Player.NextEXP, stat.exp.Value, 3);
        Assert.Equal(new[] { true, false, true, false, false }, stat.itemSlots.Select(s => s.item.gameObject.activeSelf));
        // The class's main stat label is bold and underlined: Str for a warrior and Wiz for a
        // wizard.
        Assert.Equal(FontStyles.Bold | FontStyles.Underline, stat.strLabel.fontStyle);
        Assert.Equal(FontStyles.Normal, stat.wizLabel.fontStyle);

        Escape();
        Escape();
        Engine.Run(0.5f);
        // Two Escapes close the windows, then a second character is made in slot 1 of the same
        // game.
        Room(Unit.Species.Elf, Unit.Class.Wizard, 0, 1);
        Click("Character");
        // The elf wizard's base Str, Wiz and Dex read 8, 12 and 12.
        Assert.Equal(new[] { "8", "12", "12" }, new[] { stat.str, stat.wiz, stat.dex }.Select(t => t.text));
        Assert.Equal(FontStyles.Normal, stat.strLabel.fontStyle);
        Assert.Equal(FontStyles.Bold | FontStyles.Underline, stat.wizLabel.fontStyle);
    }

    [Fact]
    public void An_elf_sees_the_elf_only_ring_in_the_ring_shop()
    {
        Room(Unit.Species.Elf, Unit.Class.Gunner, 0);
        Click("Shop");
        Click("Ring");
        // An elf sees the Lucky Ring listed after the Power Ring, which the human gunner earlier
        // saw on its own.
        Assert.Equal(new[] { "Power Ring", "Lucky Ring" }, Names<UIShopListItem>(UI.Find<UIShop>(), e => e.name));
    }
}
