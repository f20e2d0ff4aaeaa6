/*
 * Drives monsters through a real level. Quiet starts level 0-1 through Game.Play, stops the map's
 * coroutines and sends every active monster back to the pool. Each test then spawns only the
 * monsters it needs with Game.Spawn and moves time forward with Engine.Frame or Engine.Run. Hits
 * are built with Game.Hit and passed to takeDamage, and the checks read back the returned damage,
 * HP, velocity, position, buffs and drops. RewardTests calls Quiet as well, so a change to it
 * affects both classes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    /// <summary>A level with its waves stopped, so only the test's monsters are about.</summary>
    internal static PlayerBase Quiet(Unit.Class Class = Unit.Class.Wizard)
    {
        // Game.Play boots a fresh game, creates and chooses a character of the given class, starts
        // the level, runs 0.1 s and returns GameMap.Player.
        PlayerBase hero = Game.Play("0-1", Class);
        GameMap.Current.StopAllCoroutines();
        // This sweep comes after the coroutines are stopped, so no wave can add a monster once it
        // has run.
        foreach (Monster m in Object.FindObjectsOfType<Monster>()) ObjectPool.Release(m.gameObject);
        return hero;
    }

    [Fact]
    public void Hits_count_head_armour_defense_and_undead_and_a_kill_pays_exp_gold_and_drops()
    {
        PlayerBase hero = Quiet(Unit.Class.Warrior);
        Monster zombie = Game.Spawn<Monster>("Zombie", 3);
        Unit.Stat stat = UnitInfo.GetInfo(Unit.Code.Zombie).Clone();
        // With the first drop's Chance at 100, the PowerRing checked after the kill drops on every
        // run.
        stat.DropItems[0].Chance = 100;
        zombie.applyStat(stat);
        // Game.Hit finds a named collider through transform.Find, so this child named "Armour" on
        // the MonsterArmor layer is the one hit by the "Armour" hit below.
        GameObject armour = GameScene.Node("Armour", zombie.gameObject, typeof(BoxCollider2D));
        armour.layer = Layer.MonsterArmor;

        // A 10 hit on the Head collider is expected to return 20, and it also starts a knockback.
        Assert.Equal(20, zombie.takeDamage(Game.Hit(hero, zombie, 10, "Head")));
        Assert.True(zombie.state.KnockBacking);
        Engine.Frame(1 / 60f);
        // One 1/60 s frame later the knockback has the zombie moving towards +x.
        Assert.True(zombie.rigidbody2D.velocity.x > 0);
        // knockBack(0) ends the knockback at once, so later hits are not affected by it.
        zombie.knockBack(0);
        Assert.False(zombie.state.KnockBacking);
        // A 4 hit on the armour collider returns 2.
        Assert.Equal(2, zombie.takeDamage(Game.Hit(hero, zombie, 4, "Armour")));
        zombie.buff.add(Buff.Undead, 5);
        // Under the Undead buff a 5 hit returns 0, and HP stays at the 8 left after the head and
        // armour hits.
        Assert.Equal(0, zombie.takeDamage(Game.Hit(hero, zombie, 5)));
        Assert.Equal(8, zombie.HP);
        zombie.buff.remove(Buff.Undead);

        MonsterBoss king = Game.Spawn<MonsterBoss>("ZombieKing", -3);
        // Spawning the boss sets the static Monster.Boss.
        Assert.Same(king, Monster.Boss);
        // A 10 body hit on the boss returns 8.
        Assert.Equal(8, king.takeDamage(Game.Hit(hero, king, 10)));

        hero.HP = 50;
        zombie.takeDamage(Game.Hit(hero, zombie, 100));
        // The kill is expected to raise the hero's HP from 50 to 52.
        Assert.Equal(52, hero.HP);
        zombie.takeDamage(Game.Hit(hero, zombie, 100)); // hit again when dead: no second death
        // EXP is 5 and not 10, so the second hit on the dead zombie paid nothing.
        Assert.Equal(5, hero.EXP);
        // The coins are sorted because FindObjectsOfType returns them in no fixed order.
        Assert.Equal(new[] { 1, 1, 10 }, Object.FindObjectsOfType<Gold>().Select(g => g.Value).OrderBy(v => v));
        Assert.Equal(Item.Code.PowerRing, Object.FindObjectOfType<FieldItem>().Code);
        Engine.Run(2.5f);
        // By 2.5 s after the kill the zombie's object has been switched off.
        Assert.False(zombie.gameObject.activeSelf);
    }

    [Fact]
    public void Crawlers_lunge_flyers_hover_and_monster_weapons_hurt_the_hero()
    {
        PlayerBase hero = Quiet();
        FlyingMonster fly = Game.Spawn<FlyingMonster>("FlySlime", 4);
        CrawlZombie crawl = Game.Spawn<CrawlZombie>("CrawlZombie", -1.2f);
        Engine.Run(2.4f);
        // After 2.4 s the flyer hovers between 1.15 and 1.85 in height.
        Assert.InRange(fly.transform.position.y, 1.15f, 1.85f);
        // The crawler spawned 1.2 to the left is in the middle of a lunge and off the ground, and
        // it has landed 1.5 s later.
        Assert.True(crawl.state.Attacking);
        Assert.False(crawl.IsGround);
        Engine.Run(1.5f);
        Assert.True(crawl.IsGround);

        fly.takeDamage(Game.Hit(hero, fly, 1000));
        Engine.Run(1);
        // One second after the kill the flyer has fallen to height 0, checked to 2 decimals.
        Assert.Equal(0, fly.transform.position.y, 2);

        Monster zombie = Game.Spawn<Monster>("Zombie", 6);
        float hp = hero.HP;
        // The seed fixes Random, so the damage the weapon rolls here is 5.
        Random.InitState(3);
        // OnTriggerEnter2D is called directly with the hero's body collider, so the hit does not
        // wait for a physics contact.
        zombie.transform.Find("Weapon").SendMessage("OnTriggerEnter2D", hero.bodyCollider);
        Assert.Equal(hp - 5, hero.HP);
    }

    [Fact]
    public void The_boss_dashes_at_the_hero_then_jump_attacks_along_a_path()
    {
        PlayerBase hero = Quiet();
        MonsterBoss king = Game.Spawn<MonsterBoss>("ZombieKing", 5);
        float top = 0, speed = 0;
        // 300 frames of 1/60 s is 5 s. Over that time the loop keeps the peak horizontal speed and
        // the peak height.
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame(1 / 60f);
            speed = Mathf.Max(speed, Mathf.Abs(king.rigidbody2D.velocity.x));
            top = Mathf.Max(top, king.transform.position.y);
        }
        Assert.True(speed > 2.3f, "dash at three times the speed");
        Assert.True(top > 2, "jump attack above the hero");
    }

    [Fact]
    public void Monsters_face_the_way_they_walk()
    {
        Quiet();
        // The zombies start at +6 and -6, and after 1 s each is walking towards the other side and
        // facing the way it moves.
        Monster right = Game.Spawn<Monster>("Zombie", 6), left = Game.Spawn<Monster>("Zombie", -6);
        Engine.Run(1);
        Assert.True(right.rigidbody2D.velocity.x < 0 && right.Direction == UnitPhysics.Left);
        Assert.True(left.rigidbody2D.velocity.x > 0 && left.Direction == UnitPhysics.Right);
    }

    [Fact]
    public void A_zombie_runs_now_and_then_and_holds_still_while_paused()
    {
        Quiet();
        Monster zombie = Game.Spawn<Monster>("Zombie", 18);
        Unit.Stat info = UnitInfo.GetInfo(Unit.Code.Zombie);
        float speed = 0;
        // 420 frames is 7 s. The zombie starts at x 18 and walks left, so its speed is taken as
        // -velocity.x.
        for (int i = 0; i < 420; i++)
        {
            Engine.Frame(1 / 60f);
            speed = Mathf.Max(speed, -zombie.rigidbody2D.velocity.x);
        }
        // The peak is Speed times the larger of RunSpeed and 2, checked to 3 decimals.
        Assert.Equal(info.Speed * Mathf.Max(info.RunSpeed, 2), speed, 3);
        GameMap.Pause = true;
        float x = zombie.transform.position.x;
        Engine.Run(7);
        // Paused for 7 s, the zombie does not move.
        Assert.Equal(x, zombie.transform.position.x);
        GameMap.Pause = false;
        Monster late = Game.Spawn<Monster>("Zombie", -6);
        GameMap.Pause = true;
        Engine.Run(1);
        // A zombie spawned just before the pause stays at -6, where it was placed.
        Assert.Equal(-6, late.transform.position.x);
    }
}
