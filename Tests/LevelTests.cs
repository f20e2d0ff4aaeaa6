/*
 * Exercises the level flow: the world map and dungeon detail windows, LevelManager unlock rules,
 * waves, pause, clearing and saved scores. It also checks the death log sent to a Served server
 * and the map's camera, parallax, shake and clouds. Game.Boot or Game.Play set up the scene, and
 * Engine.Run advances time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Unity's FindObjectsOfType returns only active objects, so dead or pooled monsters drop out
    /// of each call.
    /// </summary>
    static Monster[] Monsters() => Object.FindObjectsOfType<Monster>();

    [Fact]
    public void The_world_map_shows_scores_and_locks_and_its_level_detail_starts_the_level()
    {
        Game.Boot();
        // A score of 2 on level 1 sets up the differing button sprites checked below.
        LevelManager.SetScore(1, 2);
        UI.Find<UIMain>().showRoom();
        Engine.Run(0.3f);
        Game.Click("Dungeon");

        Assert.Equal(72, GameScene.Find<UILevelButton>("0-1").sprite.spriteId);
        Assert.Equal(70, GameScene.Find<UILevelButton>("1-1").sprite.spriteId);
        // Locked level "1-2" has its collider off, so clicking it leaves the world map on top.
        UILevelButton locked = GameScene.Find<UILevelButton>("1-2");
        Assert.Equal(64, locked.sprite.spriteId);
        Assert.False(locked.GetComponent<BoxCollider>().enabled);
        Assert.Equal(Color.black, GameScene.Find<UILevelButton>("H1").sprite.color);
        Game.Click("1-2");
        Assert.IsType<UIWorldMap>(UI.TopWindow);

        Game.Click("0-2");
        UIDropItemSprite[] drops = UI.Find<UIDungeonDetail>().dropItemScroll.contentContainer.GetComponentsInChildren<UIDropItemSprite>();
        // The detail for "0-2" lists three drops, the Genie in Epic color at a 10% chance.
        Assert.Equal(new[] { "Power Ring", "Lucky Ring", "Genie" }, drops.Select(d => d.nameText.text));
        Assert.Equal(Item.GradeColor.Epic, drops[2].nameText.color);
        Assert.Equal("10%", drops[2].chanceText.text);
        // Start loads "0-2" and hides both the main menu and the world map.
        Game.Click("Start");
        Assert.Equal("0-2", GameMap.LevelName);
        Assert.False(UI.Find<UIMain>().gameObject.activeSelf);
        Assert.False(UI.Find<UIWorldMap>().gameObject.activeSelf);
    }

    [Fact]
    public void A_rule_met_by_any_one_level_still_asks_for_its_items_and_character()
    {
        Fresh.Start(typeof(LevelManager), typeof(GameData), typeof(DB));
        LevelManager.Load();
        int either = LevelManager.StringToLevel("1-2");
        // Level "1-2" gains a Genie requirement; the asserts show unlocking still calls the item
        // and character checks, failing if either is false.
        LevelManager.GetRequire(either).itemList.Add(new RequireItem { code = Item.Code.Genie, count = 1 });
        LevelManager.SetScore(2, 3);
        Assert.True(LevelManager.IsUnlock(either, item => true, c => true));
        Assert.False(LevelManager.IsUnlock(either, item => item.code != Item.Code.Genie));
        Assert.False(LevelManager.IsUnlock(either, null, c => c.level <= -1));
    }

    [Fact]
    public void A_level_runs_its_waves_pauses_and_is_cleared_once_its_monsters_are_dead()
    {
        PlayerBase hero = Game.Play("0-1");
        Assert.Same(Character.Current, hero.getData());
        Assert.Equal(12, GameCamera.RightWall.position.x);
        Assert.True(UI.Find<UIJoystick>().gameObject.activeSelf && UI.Find<UITop>().gameObject.activeSelf);

        // After 2.05 s the first wave holds one BlueSlime and two Zombies, spawned 11.5–12 units
        // out on the ground and already moving.
        Engine.Run(2.05f);
        Monster[] wave = Monsters();
        Assert.Equal(new[] { "BlueSlime", "Zombie", "Zombie" }, wave.Select(m => m.name).OrderBy(n => n));
        Assert.Equal(35, wave[0].MaxHP);
        Assert.InRange(Mathf.Abs(wave[1].transform.position.x), 11.5f, 12f);
        Assert.Equal(0, wave[1].transform.position.y, 2);
        Vector3 moved = wave[0].transform.position;
        Assert.NotEqual(12, Mathf.Abs(moved.x), 1);

        // While paused, monsters keep their x and no new ones spawn.
        GameMap.Pause = true;
        Engine.Run(1);
        Assert.Equal(moved.x, wave[0].transform.position.x, 3);
        Assert.Equal(3, Monsters().Length);
        GameMap.Pause = false;
        Engine.Run(0.5f);
        Assert.NotEqual(moved.x, wave[0].transform.position.x, 3);

        bool tougher = false;
        // Every half second, for up to 60 s, every living monster is killed until level 1 has a
        // score; tougher notes a Zombie with over 35 MaxHP.
        for (float t = 0; t < 60 && LevelManager.GetScore(1) == 0; t += 0.5f)
        {
            foreach (Monster m in Monsters().Where(m => 0 < m.HP))
            {
                tougher |= m.name == "Zombie" && m.MaxHP > 35;
                m.takeDamage(Game.Hit(hero, m, 1000));
            }
            Engine.Run(0.5f);
        }
        Assert.True(tougher);
        Assert.Equal(3, LevelManager.GetScore(1));
        Assert.IsType<UIReward>(UI.TopWindow);
        Assert.True(UI.Find<UITop>().completeButton.activeSelf);

        Game.Click("Complete");
        Assert.False(GameMap.IsPlaying);
        Assert.IsType<UIMain>(UI.TopWindow);
        // Reloading after a restart shows the 3-star score was saved.
        Fresh.Restart(typeof(LevelManager), typeof(DB));
        LevelManager.Load();
        Assert.Equal(3, LevelManager.GetScore(1));
    }

    [Fact]
    public void The_heros_death_shows_game_over_and_logs_the_dead_zone()
    {
        using Served s = new Served("{}");
        PlayerBase hero = Game.Play("0-1");
        Monster zombie = Game.Spawn<Monster>("Zombie", 1);
        Random.InitState(1);
        hero.takeDamage(Game.Hit(zombie, hero, 10000));
        Engine.Frame(1 / 60f);

        Assert.IsType<UIGameOver>(UI.TopWindow);
        // The death writes a DeadZone entry with level "1" and deadCount "0" to the server's log.
        Assert.Contains("\"action\":\"DeadZone\",\"app\":\"3x1\",\"id\":\"\",\"level\":\"1\",\"deadCount\":\"0\"", System.IO.File.ReadAllText(s.server.LogPath));
    }

    [Fact]
    public void The_map_scrolls_its_background_shakes_and_drifts_clouds_past_the_far_wall()
    {
        PlayerBase hero = Game.Play("0-1");
        GameMap.Current.StopAllCoroutines();
        hero.transform.position = new Vector3(5, 0, 0);
        GameCamera.follow();
        Engine.Frame(1 / 60f);
        // The camera stops at the right wall, 12 − half its width; the parallax layer moves −1/8.5
        // of that, so for width 8, −8 / 8.5 ≈ −0.94.
        float edge = 12 - GameCamera.Width / 2;
        Assert.Equal(-edge / 8.5f, GameMap.Current.transform.Find("Parallax").position.x, 2);
        Assert.Equal(edge, Camera.main.transform.position.x, 2);

        Transform background = GameMap.Current.transform.Find("BackgroundCamera");
        // The shake moves the background camera and it is back at 0 after 0.55 s.
        GameMap.Current.shake(0.5f, 0.1f);
        Engine.Run(0.05f);
        Assert.NotEqual(0, background.position.x);
        Engine.Run(0.5f);
        Assert.Equal(0, background.position.x);

        BackgroundCloudItem first = GameMap.Current.GetComponentInChildren<BackgroundCloudItem>();
        Assert.True(first.speed < 0);
        // Up to 6000 frames, 100 s, until the first cloud drifts off; 1 to 3 clouds must exist at
        // every frame.
        for (int i = 0; i < 6000 && first.gameObject.activeSelf; i++)
        {
            Engine.Frame(1 / 60f);
            Assert.InRange(GameMap.Current.GetComponentsInChildren<BackgroundCloudItem>().Length, 1, 3);
        }
        Assert.False(first.gameObject.activeSelf);
        Assert.True(first.Right <= -12);
    }

    [Fact]
    public void Level_1_2_once_0_2_is_cleared_opens_its_drop_list_and_starts()
    {
        Game.Boot();
        // A 3-star score on level 2 opens "1-2", whose level shows CrawlZombie a second after
        // Start.
        LevelManager.SetScore(2, 3);
        UI.Find<UIMain>().showRoom();
        Engine.Run(0.3f);
        Game.Click("Dungeon");
        Game.Click("1-2");
        UIDropItemSprite[] drops = UI.Find<UIDungeonDetail>().dropItemScroll.contentContainer.GetComponentsInChildren<UIDropItemSprite>();
        Assert.Equal(new[] { "Power Ring", "Lucky Ring", "Genie" }, drops.Select(d => d.nameText.text));
        Game.Click("Start");
        Engine.Run(1);
        Assert.Equal("1-2", GameMap.LevelName);
        Assert.Contains("CrawlZombie", Monsters().Select(m => m.name));
    }
}
