/*
 * Covers the end of a level. After a clear, ClearLevel keeps killing monsters until the reward
 * window shows, and the chests in that window give the level's rewards. After a death, Die brings
 * up the game-over window, whose countdown returns to town and whose video ad can revive the hero
 * once. World swaps in the reward table of level "1-1". Drawn uses reflection to read the private
 * rewards copy that the window pads with gold. Ad results are faked through
 * Advertisement.nextResult, and every test that sets it puts Finished back in a finally block.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Cloud.Analytics;
using Xunit;

public class RewardTests
{
    static void ClearLevel(PlayerBase hero)
    {
        // The loop runs 0.5 s at a time up to 60 s, so it does at most 120 rounds, and it stops as
        // soon as UIReward is the top window.
        for (float t = 0; t < 60 && !(UI.TopWindow is UIReward); t += 0.5f)
        {
            // Only monsters with HP above 0 are hit, so a monster that is already dying is not hit
            // again.
            foreach (Monster m in Object.FindObjectsOfType<Monster>().Where(m => 0 < m.HP)) m.takeDamage(Game.Hit(hero, m, 1000));
            Engine.Run(0.5f);
        }
    }

    static UIGameOver Die(PlayerBase hero)
    {
        // The window check follows one frame, which is enough for UIGameOver to become the top
        // window.
        hero.takeDamage(Game.Hit(Game.Spawn<Monster>("Zombie", 1), hero, 10000));
        Engine.Frame(1 / 60f);
        return Assert.IsType<UIGameOver>(UI.TopWindow);
    }

    static Reward<Item.Code> World(params (Item.Code item, float chance)[] entries)
    {
        Reward<Item.Code> r = new Reward<Item.Code>();
        foreach (var e in entries) r.add(e.item, e.chance, 1);
        // The assignment returns r, so the caller gets the table that level "1-1" now uses.
        return WorldInfo.Get("1-1").reward = r;
    }

    /// <summary>The window's working copy of the rewards, after padding.</summary>
    static Reward<Item.Code>.Entry[] Drawn(UIReward window)
    {
        // This reads the private field "rewards" by name, so it fails if that field is renamed or
        // its type changes.
        Reward<Item.Code> r = (Reward<Item.Code>)typeof(UIReward).GetField("rewards", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        return Enumerable.Range(0, r.Count).Select(i => r[i]).ToArray();
    }

    /// <summary>
    /// Counts matching items across the 25 bag slots.
    /// </summary>
    static int Bag(Item.Code code) => Enumerable.Range(0, 25).Count(i => Inventory.Get(i).Code == (int)code);

    [Fact]
    public void A_cleared_level_shows_a_chest_per_reward_and_each_tap_gives_one()
    {
        ClearLevel(Game.Play("0-1"));
        UIReward window = Assert.IsType<UIReward>(UI.TopWindow);
        // A cleared 0-1 shows two closed chests, one per reward, and the "one more" button is
        // hidden at first.
        Assert.Equal(new[] { "closed", "closed" }, window.chestList.transform.Cast<Transform>().Select(c => c.name));
        Assert.False(window.oneMoreButton.activeSelf);
        int gold = Inventory.Gold, rings = Bag(Item.Code.PowerRing);

        UIChest first = GameScene.Find<UIChest>("closed");
        Game.Click("closed");
        string given = first.rewardText.text;
        Assert.Contains(given, new[] { "$ 1", "Power Ring" });
        // Clicking the chest that is already opened leaves its reward and name as they were.
        first.GetComponent<tk2dUIItem>().SimulateClick();
        Assert.Equal((given, "opened"), (first.rewardText.text, first.name));
        // After the first chest opens, the "one more" button shows.
        Assert.True(window.oneMoreButton.activeSelf);

        // One more: the closed chest slides to the middle and back.
        Transform closed = GameScene.Find<UIChest>("closed").transform;
        // The chest that is still closed sits at x above 1. It reaches 0 within 0.25 s and is back
        // at its old x by 0.55 s.
        float x = closed.localPosition.x;
        Assert.True(1 < x);
        Game.Click("OneMore");
        Assert.False(window.oneMoreButton.activeSelf);
        Engine.Run(0.25f);
        Assert.Equal(0, closed.localPosition.x, 1);
        Engine.Run(0.3f);
        Assert.Equal(x, closed.localPosition.x, 2);

        Game.Click("closed");
        // Between the two chests, one coin and one more Power Ring were added.
        Assert.Equal((gold + 1, rings + 1), (Inventory.Gold, Bag(Item.Code.PowerRing)));
        Assert.Equal(new[] { "$ 1", "Power Ring" }, window.chestList.GetComponentsInChildren<UIChest>().Select(c => c.rewardText.text).OrderBy(s => s));
    }

    [Fact]
    public void Only_one_chest_opens_per_choice_and_one_more_needs_a_watched_video()
    {
        ClearLevel(Game.Play("0-1"));
        UIReward window = Assert.IsType<UIReward>(UI.TopWindow);
        string[] Chests() => window.chestList.transform.Cast<Transform>().Select(c => c.name).OrderBy(n => n).ToArray();
        Game.Click("closed");
        // A second click without "one more" does not open the other chest.
        Game.Click("closed");
        Assert.Equal(new[] { "closed", "opened" }, Chests());
        Advertisement.nextResult = ShowResult.Skipped;
        // The skipped ad does not unlock a second chest, so the click after it also does nothing.
        try { Game.Click("OneMore"); } finally { Advertisement.nextResult = ShowResult.Finished; }
        Game.Click("closed");
        Assert.Equal(new[] { "closed", "opened" }, Chests());
    }

    [Fact]
    public void Rewards_without_items_complete_at_once_and_others_are_padded_with_gold_on_a_copy()
    {
        Game.Boot();
        UIReward window = UI.Show<UIReward>();
        int completed = 0;
        World((Item.Code.Gold, 50));
        window.setItems("1-1", true, () => completed++);
        // When the table holds only gold, the completion callback runs at once and no chests are
        // made.
        Assert.Equal((1, 0), (completed, window.chestList.transform.childCount));

        // Fewer than 5: padded to 5, the gold entries sharing half the total chance.
        Reward<Item.Code> world = World((Item.Code.PowerRing, 0.2f), (Item.Code.LuckyRing, 0.2f), (Item.Code.Genie, 0.2f));
        window.setItems("1-1", true, () => completed++);
        var golds = Drawn(window).Where(e => e.item == Item.Code.Gold).ToArray();
        Assert.Equal((1, 5, 3, 2), (completed, window.chestList.transform.childCount, world.Count, golds.Length));
        Assert.All(golds, g => Assert.Equal(0.15f, g.chance, 4));
        Assert.All(golds, g => Assert.InRange(g.count, 55, 165));

        // Five or more: one gold entry with half the total chance.
        World((Item.Code.PowerRing, 0.1f), (Item.Code.LuckyRing, 0.1f), (Item.Code.Genie, 0.1f), (Item.Code.Fairy, 0.1f), (Item.Code.Revolver, 0.1f));
        // A null completion callback is accepted.
        window.setItems("1-1", true, null);
        Reward<Item.Code>.Entry pad = Drawn(window).Single(e => e.item == Item.Code.Gold);
        // The five items sum to 0.5, so a single gold entry gets 0.25, which makes six chests.
        Assert.Equal((6, 0.25f), (window.chestList.transform.childCount, pad.chance));
    }

    [Fact]
    public void The_heros_death_shows_game_over_which_counts_down_to_town()
    {
        PlayerBase hero = Game.Play("0-1");
        Inventory.Gold = 7;
        UIGameOver over = Die(hero);
        // At first the game-over text is fully shown, the town button is hidden and the video
        // button is visible.
        Assert.Equal((1f, false, true), (over.gameOverText.alpha, over.toTownButton.activeSelf, over.videoAdButton.activeSelf));
        var sent = UnityAnalytics.Sent.Last();
        Assert.Equal("GameOver", sent.Key);
        // The GameOver analytics event carries the 7 gold, the class, the species, the level of 1
        // and the stage "0-1".
        Assert.Equal(new object[] { 7, "Wizard", "Human", 1, "0-1" }, sent.Value.Values);

        Engine.Run(1.6f);
        // By 1.6 s the text has faded, the town button is showing and the countdown reads 10. It
        // reaches 1 nine seconds later.
        Assert.Equal((0f, true, "10"), (over.gameOverText.alpha, over.toTownButton.activeSelf, over.leftTimeText.text));
        Engine.Run(9);
        Assert.Equal("1", over.leftTimeText.text);
        int saves = DB.Get<int>("Index");
        Engine.Run(1);
        Assert.False(GameMap.IsPlaying);
        Assert.IsType<UIMain>(UI.TopWindow);
        Assert.False(over.gameObject.activeSelf);
        // When the countdown ends, the level stops, UIMain is on top and the save Index has gone
        // up by 1.
        Assert.Equal(saves + 1, DB.Get<int>("Index"));
    }

    [Fact]
    public void A_skipped_ad_leaves_the_countdown_and_a_finished_one_revives_once()
    {
        PlayerBase hero = Game.Play("0-1");
        // MP is set to 0 so that the full MP restored by the revive shows.
        hero.MP = 0;
        UIGameOver over = Die(hero);
        Advertisement.nextResult = ShowResult.Skipped;
        try { Game.Click("VideoAD"); } finally { Advertisement.nextResult = ShowResult.Finished; }
        Assert.Same(over, UI.TopWindow);
        // After the skipped ad the game-over window stays on top and the hero is still at HP 0.
        Assert.Equal(0, hero.HP);

        // By now the dead hero has gone back to the pool; the revived one runs again where it was.
        Engine.Run(5);
        Game.Click("VideoAD");
        Assert.False(over.gameObject.activeSelf);
        Assert.True(hero.gameObject.activeInHierarchy);
        // The revive restores full HP and MP, sets RevivalCount to 1 and adds the Undead buff.
        Assert.Equal((hero.MaxHP, hero.MaxMP, 1), (hero.HP, hero.MP, hero.RevivalCount));
        Assert.True(hero.buff.has(Buff.Undead));
        Engine.Run(12);
        // Twelve seconds later the level is still playing, so no countdown is left running after
        // the revive.
        Assert.True(GameMap.IsPlaying);

        Die(hero);
        // After a second death the video button is hidden, so only one revive is allowed.
        Assert.False(over.videoAdButton.activeSelf);
    }

    [Fact]
    public void Escape_on_game_over_opens_the_options_as_pause_and_closing_them_unpauses()
    {
        UIGameOver over = Die(Game.Play("0-1"));
        UIOption option = UI.Find<UIOption>();
        Input.PressKey(KeyCode.Escape);
        Engine.Frame(1 / 60f);
        // Two frames pass before the check so the Escape press is handled.
        Engine.Frame(1 / 60f);
        // The options window opens as a pause window while the game-over window stays active.
        Assert.True(option.IsPauseWindow && GameMap.Pause && over.gameObject.activeSelf);
        option.hide();
        Assert.False(GameMap.Pause);
    }

    [Fact]
    public void Gold_and_exp_gained_before_dying_are_kept_after_town_and_a_restart()
    {
        PlayerBase hero = Game.Play("0-1");
        Inventory.Gold += 70;
        // Adding NextEXP is enough to take the hero to level 2.
        hero.addEXP(hero.NextEXP);
        Die(hero);
        Engine.Run(1.6f);
        Game.Click("ToTown");

        // Resetting these statics and loading again shows that level 2 and the 70 gold were saved
        // before the return to town.
        Fresh.Restart(typeof(Character), typeof(Inventory), typeof(DB));
        Character.Load();
        Inventory.Load();
        Assert.Equal((2, 70), (Character.Get(0).Level, Inventory.Gold));
    }

    [Fact]
    public void Three_monsters_hitting_the_hero_as_it_dies_end_the_game_once()
    {
        PlayerBase hero = MonsterTests.Quiet();
        // With DodgePerStat at 0 no hit is dodged, so all three zombies can hit the hero at HP 1.
        PlayerBase.DodgePerStat = 0;
        hero.HP = 1;
        int sent = UnityAnalytics.Sent.Count;
        for (int i = 0; i < 3; i++) Game.Spawn<Monster>("Zombie", 0);
        Engine.Run(0.5f);
        Assert.Equal(0, hero.HP);
        // Of the events sent since the count was taken, exactly one is GameOver.
        Assert.Single(UnityAnalytics.Sent.Skip(sent), s => s.Key == "GameOver");
    }
}
