/*
 * Exercises heroes, monsters, weapons and skills in a headless game loop. MonsterTests.Quiet makes
 * the hero and Game.Spawn places monsters. Engine.Run and Engine.Frame advance time, and the
 * asserts read HP, MP, buffs, scene objects and the clip names in MasterAudio.Played. HeroTests
 * covers data, gear, levelling, recovery, movement and touch damage. WeaponTests arms a hero by
 * writing a slot, then pressing swap and reload on UITop. SkillTests drives the skill button,
 * doSkill and timed buffs, and several tests set the static PlayerBase.DodgePerStat before hits
 * that must land or miss.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class HeroTests
{
    /// <summary>
    /// Last throws on an empty sequence, so this is only read right after an action that should
    /// play a sound.
    /// </summary>
    static string LastSound => MasterAudio.Played.Last().name;

    static void Equip(int index, Item.Code code, int level = 1)
    {
        Character.Current.equip(index, new ItemSlot { Code = (int)code, Count = 1, Level = level, UniqueID = Inventory.CreateUniqueID() });
    }

    [Fact]
    public void The_hero_takes_its_data_and_gear_levels_up_recovers_moves_and_is_hurt_by_touch_once_a_second()
    {
        // Per the asserts below, a quiet Gunner starts with 120 HP, 50 MP and a Revolver holding
        // 12 rounds.
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Gunner);
        Assert.Equal((120f, 120f, 50f, 50f), (hero.MaxHP, hero.HP, hero.MaxMP, hero.MP));
        Assert.Equal(("Revolver", 12), (hero.EquiptedWeapon.name, hero.EquiptedWeapon.Durability));

        Equip(6, Item.Code.PowerRing);
        Equip((int)ItemSlot.Type.Pet, Item.Code.Genie);
        hero.linkData(Character.Current);
        // The ring's STR value is read from its item data with index 1 and Option.STR, so the
        // expected defense follows the data table.
        int str = (int)Item.Code.PowerRing.GetData()[1, Option.STR];
        // Expected defense is (10 + str − 8) × 0.05, compared to four decimals; with str 4 that is
        // 6 × 0.05 = 0.3.
        Assert.Equal((10 + str - 8) * 0.05f, hero.StatDefense, 4);
        Assert.True(Object.FindObjectOfType<Pet>().gameObject.activeInHierarchy);

        // Crossing the threshold by 3 gives one level-up with the 3 surplus kept as EXP and one
        // skill point, and MaxHP goes from 120 to 125.
        hero.EXP = hero.NextEXP + 3;
        Assert.Equal((2, 3, 1), (hero.Level, hero.EXP, hero.SkillPoint));
        Assert.Equal(125, hero.MaxHP);
        Assert.True(Object.FindObjectOfType<LevelUPEffect>().gameObject.activeInHierarchy);

        // From 100 HP and 0 MP, one second of recovery should give 102 HP and 1.05 MP.
        hero.HP = 100;
        hero.MP = 0;
        Engine.Run(1);
        Assert.Equal(102, hero.HP, 0);
        Assert.Equal(1.05f, hero.MP, 2);

        // Thirty frames of 1/60 s is half a second of walking, enough to play Walk and pass x = 1.
        for (int i = 0; i < 30; i++)
        {
            hero.move(3);
            Engine.Frame(1 / 60f);
        }
        Assert.Equal("Walk", LastSound);
        Assert.True(hero.transform.position.x > 1);
        hero.stopMove();
        hero.jump(hero.JumpAbility);
        Assert.Equal("Jump", LastSound);
        // 1.5 seconds gives the jump time to come down onto the ground.
        Engine.Run(1.5f);
        Assert.True(hero.IsGround);

        // With no dodge chance every touch from the zombie must land, so the damage ranges below
        // hold.
        PlayerBase.DodgePerStat = 0;
        Monster zombie = Game.Spawn<Monster>("Zombie", hero.transform.position.x);
        // Turning off the zombie's Weapon child leaves only touch damage on the hero.
        zombie.transform.Find("Weapon").gameObject.SetActive(false);
        float hp = hero.HP;
        // Recovery adds 2 HP a second meanwhile.
        Engine.Run(0.5f);
        // Exactly one touch hit by 0.5 s; the 1.1 margin allows for recovery at 2 HP a second, so
        // a 10-damage zombie gives a loss in 8.9..10.
        Assert.InRange(hp - hero.HP, zombie.Damage - 1.1f, zombie.Damage);
        Engine.Run(0.6f);
        // At 1.1 s a second hit has come a second after the first; the margin grows to 2.3, so a
        // 10-damage zombie gives 17.7..20.
        Assert.InRange(hp - hero.HP, 2 * zombie.Damage - 2.3f, 2 * zombie.Damage);
    }

    [Fact]
    public void Damage_is_blocked_by_Invisible_absorbed_by_MagicArmor_dodged_with_a_MISS_and_cut_by_defense()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Gunner);
        Monster zombie = Game.Spawn<Monster>("Zombie", 6);
        PlayerBase.DodgePerStat = 0;

        // A one-second Invisible buff makes takeDamage return 0 for a 30 hit; the 1.1 s run lets
        // it expire.
        hero.buff.add(Buff.Invisible, 1);
        Assert.Equal(0, hero.takeDamage(Game.Hit(zombie, hero, 30)));
        Engine.Run(1.1f);
        // Armor worth 20 soaks the first 15 whole, leaving 5; the next 15 loses 5 to the armor,
        // deals 10 and removes the buff.
        hero.buff.add(Buff.MagicArmor, 5).Value = 20;
        Assert.Equal(0, hero.takeDamage(Game.Hit(zombie, hero, 15)));
        Assert.Equal(120, hero.HP);
        Assert.Equal(10, hero.takeDamage(Game.Hit(zombie, hero, 15)));
        Assert.False(hero.buff.has(Buff.MagicArmor));

        // At 0.5 per stat the next hit is expected to miss, show a MISS hud text and leave HP at
        // 110.
        PlayerBase.DodgePerStat = 0.5f;
        Assert.Equal(0, hero.takeDamage(Game.Hit(zombie, hero, 30)));
        Assert.Contains(Object.FindObjectsOfType<UIHudText>(), t => t.GetComponent<TMPro.TextMeshPro>().text == "MISS");
        Assert.Equal(110, hero.HP);
    }

    [Fact]
    public void A_dead_hero_lies_still_where_it_lands_without_walking()
    {
        PlayerBase hero = MonsterTests.Quiet();
        // A 10000 self-hit kills; the sound count is taken afterwards so only sounds after death
        // are checked.
        hero.takeDamage(Game.Hit(hero, hero, 10000));
        int played = MasterAudio.Played.Count;
        // 1.5 s lets the body land before x is recorded; the later hit must not move or walk it.
        Engine.Run(1.5f);
        float x = hero.transform.position.x;
        hero.takeDamage(Game.Hit(hero, hero, 10));
        Engine.Run(1);
        Assert.True(hero.IsGround);
        Assert.Equal(x, hero.transform.position.x);
        Assert.DoesNotContain(MasterAudio.Played.Skip(played), v => v.name == "Walk");
    }
}

public class WeaponTests
{
    /// <summary>A monster that stands at x and neither moves, is knocked back, nor swings its weapon.</summary>
    internal static Monster Target(string code, float x, float hp = 30)
    {
        Monster m = Game.Spawn<Monster>(code, x);
        Unit.Stat stat = UnitInfo.GetInfo(m.name.TryParse<Unit.Code>()).Clone();
        stat.Speed = stat.RunSpeed = stat.KnockBack = 0;
        stat.MaxHP = hp;
        m.applyStat(stat);
        m.transform.Find("Weapon").gameObject.SetActive(false);
        return m;
    }

    static WeaponBase Arm(PlayerBase hero, Item.Code code)
    {
        Character.Current.equip((int)ItemSlot.Type.Weapon2Hand, new ItemSlot { Code = (int)code, Count = 1, Level = 1 });
        UI.Find<UITop>().onClickSwap(null);
        UI.Find<UITop>().onClickReload(null);
        return hero.EquiptedWeapon;
    }

    /// <summary>
    /// Presses attack once per 1/60 s frame, like a held button; 0.6 s is about 36 presses.
    /// </summary>
    static void Hold(PlayerBase hero, float seconds)
    {
        for (float t = 0; t < seconds; t += 1 / 60f)
        {
            hero.attackOrPunch(Vector2.right);
            Engine.Frame(1 / 60f);
        }
    }

    [Fact]
    public void The_gunner_fires_after_each_delay_until_out_of_bullets_reloads_and_swaps()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Gunner);
        Monster zombie = Target("Zombie", 3);
        WeaponBase gun = hero.EquiptedWeapon;

        // The first shot takes the zombie from 30 to 19 and the magazine from 12 to 11, with
        // rebound, shadow and shell shown.
        hero.attackOrPunch(Vector2.right);
        Assert.Equal((19f, 11), (zombie.HP, gun.Durability));
        Assert.True(hero.IsRebounding);
        Assert.True(Object.FindObjectOfType<BulletShadow>().gameObject.activeInHierarchy);
        Assert.True(Object.FindObjectOfType<EmptyBullet>().gameObject.activeInHierarchy);
        // A press inside the fire delay does nothing; after 0.45 s the next shot lands, 19 to 8,
        // leaving 10 rounds.
        hero.attackOrPunch(Vector2.right);
        Assert.Equal(11, gun.Durability);
        Engine.Run(0.45f);
        hero.attackOrPunch(Vector2.right);
        Assert.Equal((8f, 10), (zombie.HP, gun.Durability));

        // With an empty magazine the press deals nothing until the reload refills it to 12.
        gun.Durability = 0;
        Engine.Run(0.45f);
        hero.attackOrPunch(Vector2.right);
        Assert.Equal(8f, zombie.HP);
        UI.Find<UITop>().onClickReload(null);
        Assert.Equal(12, gun.Durability);

        Assert.Equal("AWP", Arm(hero, Item.Code.AWP).name);
        Assert.Equal((int)Item.Code.Revolver, Character.Current.getSlot((int)ItemSlot.Type.Weapon2Hand).Code);
    }

    [Fact]
    public void The_AWP_pierces_halving_on_kills_the_shotgun_falls_off_the_minigun_spins_up_and_the_flame_burns()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Gunner);
        Arm(hero, Item.Code.AWP);
        Monster zombie = Target("Zombie", 2), behind = Target("Zombie", 4, 100);
        hero.attackOrPunch(Vector2.right);
        // The AWP kills the front zombie and pierces to the one behind, which loses half of 66, so
        // 100 − 33 = 67.
        Assert.Equal((0f, 100 - 66 / 2f), (zombie.HP, behind.HP));
        // Released so the piercing target does not soak shots meant for later weapons.
        ObjectPool.Release(behind.gameObject);

        Arm(hero, Item.Code.ShotGun);
        // Each pellet carries a fifth of the damage, less past 2 units: at 3.3 units at most 35% of it.
        float pellet = hero.Damage / 5;
        Monster near = Target("Zombie", 1.5f);
        hero.attackOrPunch(Vector2.right);
        float loss = 30 - near.HP;
        // The loss must be a whole number of pellets: with a pellet of 4, a loss of 12 rounds to 3
        // pellets and matches.
        Assert.Equal(Mathf.Round(loss / pellet) * pellet, loss, 3);
        ObjectPool.Release(near.gameObject);
        Monster far = Target("Zombie", 4.2f);
        // The near zombie is gone and a second passes before the next shot at 4.2 units.
        Engine.Run(1);
        hero.attackOrPunch(Vector2.right);
        // At 4.2 units the five pellets may deal no more than 35% of their full damage, yet at
        // least 0.1.
        Assert.InRange(30 - far.HP, 0.1f, 5 * pellet * 0.35f);

        Arm(hero, Item.Code.MiniGun);
        Monster target = Target("Zombie", 3);
        // 0.6 s of holding deals nothing while the minigun spins up; 0.3 s more is enough to hit.
        Hold(hero, 0.6f);
        Assert.Equal(30, target.HP);
        Hold(hero, 0.3f);
        Assert.True(target.HP < 30);

        Arm(hero, Item.Code.FlameShot);
        ObjectPool.Release(target.gameObject);
        Monster burnt = Target("Zombie", 1.5f);
        Hold(hero, 1);
        Assert.True(burnt.HP < 30);
        // A second of continuous flame plays FlameShot exactly once.
        Assert.Single(MasterAudio.Played, s => s.name == "FlameShot");
    }

    [Fact]
    public void The_bow_draws_then_shoots_shurikens_leave_in_turn_and_bleed_and_slow_the_staff_costs_MP_and_the_sword_hits_once_a_swing()
    {
        PlayerBase archer = MonsterTests.Quiet(Unit.Class.Archer);
        Monster zombie = Target("Zombie", 3, 100);
        archer.attackOrPunch(Vector2.right);
        Arrow arrow = Object.FindObjectOfType<Arrow>();
        // Right after the press the arrow is still asleep on the drawn bow; it lands within 0.4 s
        // for exactly the archer's Damage.
        Assert.True(arrow.Sleep);
        Engine.Run(0.4f);
        Assert.Equal(100 - archer.Damage, zombie.HP, 3);
        Assert.Contains(MasterAudio.Played, s => s.name == "Arrow");

        PlayerBase thief = MonsterTests.Quiet(Unit.Class.Thief);
        // Bleeding at skill level 1 is what should put Bleeding and Slow on the zombie below.
        Character.Current.setSkillLevel((int)Skill.Code.Bleeding, 1);
        Arm(thief, Item.Code.Icicle);
        zombie = Target("Zombie", 3, 100);
        thief.attackOrPunch(Vector2.right);
        ShurikenObject[] held = Object.FindObjectsOfType<ShurikenObject>();
        Assert.Equal(2, held.Length);
        // Two shurikens exist but only one flies at first; 0.06 s later both can collide, and both
        // hit within 0.5 s.
        Assert.Single(held, s => s.CollisionEnable && s.isLookAtVelocity);
        Engine.Run(0.06f);
        Assert.All(held, s => Assert.True(s.CollisionEnable));
        Engine.Run(0.5f);
        Assert.Equal(100 - 2 * thief.Damage, zombie.HP, 0);
        Assert.True(zombie.buff.has(Buff.Bleeding) && zombie.buff.has(Buff.Slow));

        PlayerBase wizard = MonsterTests.Quiet(Unit.Class.Wizard);
        zombie = Target("Zombie", 3, 100);
        // 3 MP is too little to cast: a toast shows and no MagicBall is made; with 50 MP a cast
        // costs 5.
        wizard.MP = 3;
        wizard.attackOrPunch(Vector2.right);
        Assert.True(UIHudToast.IsShowing);
        Assert.Null(Object.FindObjectOfType<MagicBall>());
        wizard.MP = 50;
        wizard.attackOrPunch(Vector2.right);
        Assert.Equal(45, wizard.MP, 0);
        Engine.Run(0.6f);
        Assert.Equal(100 - wizard.Damage, zombie.HP, 3);

        PlayerBase warrior = MonsterTests.Quiet(Unit.Class.Warrior);
        zombie = Target("Zombie", 0.5f, 100);
        warrior.attackOrPunch(Vector2.right);
        // Track 1 of the skeleton plays Attack1, then Attack2 on the next swing; two swings leave
        // the zombie at 98.
        Assert.Equal("Attack1", warrior.GetComponent<SkeletonAnimation>().state.GetCurrent(1).Animation.Name);
        Engine.Run(0.5f);
        warrior.attackOrPunch(Vector2.right);
        Assert.Equal("Attack2", warrior.GetComponent<SkeletonAnimation>().state.GetCurrent(1).Animation.Name);
        Engine.Run(0.5f);
        Assert.Equal(98, zombie.HP);
    }

    [Fact]
    public void An_archer_out_of_arrows_does_not_shoot_until_reloaded()
    {
        PlayerBase archer = MonsterTests.Quiet(Unit.Class.Archer);
        Monster zombie = Target("Zombie", 3, 100);
        // An empty bow makes no Arrow; after reload the shot lands in 0.4 s.
        archer.EquiptedWeapon.Durability = 0;
        archer.attackOrPunch(Vector2.right);
        Assert.Null(Object.FindObjectOfType<Arrow>());
        UI.Find<UITop>().onClickReload(null);
        archer.attackOrPunch(Vector2.right);
        Engine.Run(0.4f);
        Assert.Equal(100 - archer.Damage, zombie.HP, 3);
    }

    [Fact]
    public void Flames_and_shurikens_in_the_air_when_the_weapon_is_swapped_still_hit()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Gunner);
        Arm(hero, Item.Code.FlameShot);
        Monster burnt = Target("Zombie", 1.2f);
        // The flame fired before the swap still burns the target during the next 0.5 s.
        hero.attackOrPunch(Vector2.right);
        Arm(hero, Item.Code.AWP);
        Engine.Run(0.5f);
        Assert.True(burnt.HP < 30);

        PlayerBase thief = MonsterTests.Quiet(Unit.Class.Thief);
        Arm(thief, Item.Code.Icicle);
        Monster zombie = Target("Zombie", 3, 100);
        // Read before the swap, because Damage follows the equipped weapon, as the ShotGunDamage
        // test shows.
        float damage = thief.Damage;
        thief.attackOrPunch(Vector2.right);
        Engine.Run(0.1f);
        Arm(thief, Item.Code.Shuriken);
        Engine.Run(0.5f);
        Assert.Equal(100 - 2 * damage, zombie.HP, 0);
    }

    [Fact]
    public void Bare_hands_punch_an_arrow_keeps_its_own_hit_call_and_shurikens_spin()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Gunner);
        Character.Current.equip((int)ItemSlot.Type.Weapon1Hand, new ItemSlot { Code = (int)Item.Code.Hand, Count = 1, Level = 1 });
        hero.linkData(Character.Current, false);
        hero.attackOrPunch(Vector2.right);
        Assert.True(hero.GetComponent<SkeletonAnimation>().IsPlaying("Punch"));

        PlayerBase archer = MonsterTests.Quiet(Unit.Class.Archer);
        Monster zombie = Target("Zombie", 3, 100);
        Unit hit = null;
        archer.lookAtDirection(Vector2.right);
        // The custom hit callback gets the zombie but its HP stays 100, so this callback takes the
        // place of the usual damage.
        archer.EquiptedWeapon.GetComponent<Bow>().fire("Arrow", null, 1, (unit, damage) => hit = unit);
        Engine.Run(0.4f);
        Assert.Same(zombie, hit);
        Assert.Equal(100, zombie.HP);

        PlayerBase thief = MonsterTests.Quiet(Unit.Class.Thief);
        thief.attackOrPunch(Vector2.right);
        Engine.Run(0.1f);
        // After 0.1 s every shuriken's z angle has left the 330..30 band around zero, showing it
        // spins.
        Assert.All(Object.FindObjectsOfType<ShurikenObject>(), s => Assert.InRange(s.transform.eulerAngles.z % 360, 30, 330));
    }

    [Fact]
    public void A_shotgun_damage_option_raises_the_shotguns_damage_and_not_the_rifles()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Gunner);
        foreach (Item.Code code in new[] { Item.Code.ShotGun, Item.Code.AWP })
        {
            Arm(hero, code);
            float plain = hero.Damage;
            // The option goes into the item's shared data, so Fresh.Restart at the end resets
            // Item: a shotgun at 20 reads 30, while the AWP stays unchanged.
            code.GetData().Options.addOption(Option.ShotGunDamage, 0.5f, 0);
            hero.linkData(Character.Current, false);
            Assert.Equal(code == Item.Code.ShotGun ? plain * 1.5f : plain, hero.Damage, 3);
        }
        Fresh.Restart(typeof(Item));
    }

    [Fact]
    public void A_held_minigun_keeps_spinning_and_plays_its_finish_sound_once_when_released()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Gunner);
        WeaponBase miniGun = Arm(hero, Item.Code.MiniGun);
        Hold(hero, 2);
        // Two seconds of holding spend more than 10 rounds and no finish sound plays while held;
        // 0.5 s after release it plays once.
        Assert.True(miniGun.Durability < miniGun.MaxDurability - 10);
        Assert.DoesNotContain(MasterAudio.Played, s => s.name == "MiniGunFinish");
        Engine.Run(0.5f);
        Assert.Single(MasterAudio.Played, s => s.name == "MiniGunFinish");
    }
}

public class SkillTests
{
    [Fact]
    public void A_tap_on_the_skill_button_pays_MP_casts_the_buff_and_counts_the_cooldown_down()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Thief);
        // Button "0" is the Thief's first skill slot: after 0.1 s it shows Haste, costs 15 MP and
        // a cooldown value of 1 means ready.
        JoystickSkillButton button = GameScene.Find<JoystickSkillButton>("0");
        Engine.Run(0.1f);
        Assert.Equal(button.skillIcon.GetSpriteIdByName("Haste"), button.skillIcon.spriteId);
        Assert.Equal(("MP:15", 1f), (button.requireMPText.text, button.coolDown.Value));

        Game.Click("0");
        // MP goes from 60 to 45 and speed becomes 3 × (1 + the skill's Speed option); with 0.5
        // that is 4.5.
        Assert.Equal(60 - 15, hero.MP, 0);
        Assert.True(hero.buff.has(Buff.Haste));
        Assert.Equal(3 * (1 + hero.skill[Skill.Code.Haste][Option.Speed]), hero.SpeedAbility, 3);
        Engine.Run(0.1f);
        Assert.InRange(button.coolDown.Value, 0, 0.01f);
        float left = hero.skill.getLeftCoolDown(Skill.Code.Haste);
        // While paused the cooldown left must not change, and a tap during cooldown costs no MP.
        GameMap.Pause = true;
        Engine.Run(1);
        Assert.Equal(left, hero.skill.getLeftCoolDown(Skill.Code.Haste));
        GameMap.Pause = false;
        float mp = hero.MP;
        Game.Click("0");
        Assert.Equal(mp, hero.MP);

        // After 8 s Haste is gone and speed is back to 3; after 12 s more the button reads ready
        // again.
        Engine.Run(8);
        Assert.False(hero.buff.has(Buff.Haste));
        Assert.Equal(3, hero.SpeedAbility);
        Engine.Run(12);
        Assert.Equal(1f, button.coolDown.Value);
        // With 0 MP the tap only shows a toast and starts no cooldown.
        hero.MP = 0;
        Game.Click("0");
        Assert.True(UIHudToast.IsShowing);
        Assert.Equal(0, hero.skill.getLeftCoolDown(Skill.Code.Haste));
    }

    [Fact]
    public void Buff_skills_take_the_skills_duration_and_values_and_the_others_stand_at_the_hero()
    {
        PlayerBase hero = MonsterTests.Quiet(Unit.Class.Wizard);
        hero.transform.position = new Vector3(2, 0, 0);
        PlayerBase.DodgePerStat = 0;

        hero.doSkill(Skill.Code.MagicArmor);
        // The buff's Value comes from the skill's DamageAbsorb option, and it lasts under 10.1 s.
        Assert.Equal(hero.skill[Skill.Code.MagicArmor][Option.DamageAbsorb], hero.buff.get(Buff.MagicArmor).Value);
        Engine.Run(10.1f);
        Assert.False(hero.buff.has(Buff.MagicArmor));

        // Learning Invisible needs linkData to reach the hero, and MP is refilled for the cast.
        Character.Current.setSkillLevel((int)Skill.Code.Invisible, 1);
        hero.linkData(Character.Current, false);
        hero.MP = hero.MaxMP;
        hero.doSkill(Skill.Code.Invisible);
        Assert.Equal(0, hero.takeDamage(Game.Hit(hero, hero, 10)));
        Engine.Run(hero.skill[Skill.Code.Invisible][Option.Duration] + 0.1f);
        Assert.False(hero.buff.has(Buff.Invisible));

        // Meteor is placed at the hero's x of 2.
        Assert.Equal(2, hero.doSkill(Skill.Code.Meteor).transform.position.x);
    }

    [Fact]
    public void Bleeding_hits_once_a_second_for_its_duration_then_comes_off()
    {
        MonsterTests.Quiet(Unit.Class.Thief);
        Monster zombie = WeaponTests.Target("Zombie", 5);
        // HP goes from 30 to 27 after the first second and to 21 after three: 3 a tick, and the
        // buff is gone by 3.05 s.
        zombie.buff.add(Buff.Bleeding, 9, 3);
        Engine.Run(1.05f);
        Assert.Equal(27, zombie.HP, 3);
        Engine.Run(2);
        Assert.Equal(21, zombie.HP, 3);
        Assert.False(zombie.buff.has(Buff.Bleeding));
    }
}
