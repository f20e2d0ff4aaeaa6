/*
 * Loads the game's data tables for skills, worlds, levels, characters and the bag, and checks the
 * values they give and what survives a save and reload. Each test resets the classes it touches
 * with Fresh.Start. The reload tests save through DB.Save, then reset only the stores with
 * Fresh.Restart so the tables already loaded stay, and then load again.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Code = Skill.Code;

public class GameDataTests
{
    const Unit.Species Human = Unit.Species.Human, Elf = Unit.Species.Elf;

    [Fact]
    public void Skills_load_once_with_levels_prices_values_and_species_rules()
    {
        Fresh.Start(typeof(Skill), typeof(UnitInfo));
        SkillInfo.Init();
        // A second Init must leave the values below as the first one loaded them.
        SkillInfo.Init();

        Assert.Equal(20, Skill.GetMaxLevel(Unit.Class.Wizard, Human, Code.Meteor));
        Assert.Equal(10, Skill.GetMaxLevel(Unit.Class.Gunner, Human, Code.Aim));
        // A skill the class lacks gives a max level of 0 rather than an error.
        Assert.Equal(0, Skill.GetMaxLevel(Unit.Class.Gunner, Human, Code.Meteor));
        // Meteor's price is 100 at level 0 and 300 at level 3, while HP's value below goes from 0
        // at level 0 to 30 at level 3.
        Assert.Equal(100, Skill.GetPrice(Unit.Class.Wizard, Human, Code.Meteor, 0));
        Assert.Equal(300, Skill.GetPrice(Unit.Class.Wizard, Human, Code.Meteor, 3));
        Assert.Equal(500, Skill.GetPrice(Unit.Class.Wizard, Human, Code.Invisible, 2));
        Assert.Equal(0, Skill.GetValue(Unit.Class.Gunner, Human, Code.HP, 0));
        Assert.Equal(30, Skill.GetValue(Unit.Class.Gunner, Human, Code.HP, 3));

        Assert.True(Skill.Has(Unit.Class.Gunner, Human, Code.RifleMastery));
        // RifleMastery depends on species: a human gunner has it, while an elf gunner neither has
        // it nor gets data for it.
        Assert.False(Skill.Has(Unit.Class.Gunner, Elf, Code.RifleMastery));
        Assert.Null(Skill.GetData(Unit.Class.Gunner, Elf, Code.RifleMastery));
        Assert.Equal(new[] { Code.Meteor, Code.MagicArmor, Code.Invisible },
            Skill.GetSkills(Unit.Class.Wizard, Human, Skill.Type.Active).ConvertAll(s => s.code));
        Assert.Equal(new[] { Code.Meteor, Code.MagicArmor }, UnitInfo.GetData(Unit.Class.Wizard).DefaultSkills);
        Assert.True(Skill.IsHideOption(Option.CoolDown));
        Assert.False(Skill.IsHideOption(Option.Damage));

        CharacterData data = new CharacterData();
        data.setSkillLevel((int)Code.HP, 3);
        data.setSkillLevel((int)Code.Meteor, 2);
        // Resetting passives clears HP's level but leaves the active Meteor at 2.
        Character.ResetPassiveSkill(data);
        Assert.Equal(0, data._skills[(int)Code.HP]);
        Assert.Equal(2, data._skills[(int)Code.Meteor]);
    }

    [Fact]
    public void Cold_and_poison_mastery_load_as_two_skills()
    {
        Fresh.Start(typeof(Skill), typeof(UnitInfo));
        TextAsset skills = new TextAsset();
        // The text property is set by reflection and the asset registered under the skills
        // resource path before Init, so Init reads this JSON.
        typeof(TextAsset).GetProperty("text").SetValue(skills, """
            {"Wizard.Passive": {"ColdMastery": {"MaxLevel": 10, "RequireSpecies": [], "BaseValue": 0, "Value/Level": 0.05},
              "PoisonMastery": {"MaxLevel": 5, "RequireSpecies": [], "BaseValue": 0, "Value/Level": 0.1}}}
            """);
        Resources.Register("Jsons/ClassSkill", skills);
        SkillInfo.Init();
        // Each mastery key becomes a skill of its own with its own max level.
        Assert.Equal((10, 5), (Skill.GetMaxLevel(Unit.Class.Wizard, Human, Code.ColdMastery), Skill.GetMaxLevel(Unit.Class.Wizard, Human, Code.PoisonMastery)));
    }

    [Fact]
    public void Worlds_load_waves_rewards_overrides_and_drops()
    {
        Fresh.Start(typeof(WorldInfo), typeof(UnitInfo));
        WorldInfo.Init();

        Assert.Equal(5, WorldInfo.Count);
        WorldInfo.Waves world = WorldInfo.Get("0-2");
        Assert.Equal("Map1", world.mapName);
        Assert.Equal(0.1f, world.difficult.HPPerWave);
        Assert.Equal(3, world.Count);
        Assert.Equal(2, world[1].Count);
        Assert.Equal(Unit.Code.ZombieKing, world[2][0].Code);
        // Asking for a wave past the three gives an empty wave, not an error.
        Assert.Equal(0, world[7].Count);
        Assert.Equal(Item.Code.LuckyRing, world.reward[1].item);
        Assert.Equal(5, world.reward[1].chance);
        WorldInfo.MonsterStatOverride zombie = WorldInfo.Get("0-1").statOverride[Unit.Code.Zombie];
        Assert.Equal(35, zombie.HP);
        Assert.Equal(5, zombie.Damage);

        Dictionary<Item.Code, float> drops = new Dictionary<Item.Code, float>();
        foreach (Item.DropChance d in world.getDropItems()) drops.Add(d.Code, d.Chance);
        // Drops gather into one chance per item; with the true flag they narrow to two.
        Assert.Equal(new Dictionary<Item.Code, float> { { Item.Code.PowerRing, 30 }, { Item.Code.LuckyRing, 3 }, { Item.Code.Genie, 10 } }, drops);
        Assert.Equal(2, world.getDropItems(true).Count);
    }

    [Fact]
    public void Levels_keep_scores_and_unlock_by_score_or_rule()
    {
        Fresh.Start(typeof(LevelManager), typeof(GameData), typeof(DB));
        // A level number is the world times 10 plus the stage, so "16-4" is 164; an H level is
        // 10000000 plus ten times its number, so "H3" is 10000030.
        Assert.Equal(164, LevelManager.StringToLevel("16-4"));
        Assert.Equal(10000030, LevelManager.StringToLevel("H3"));
        Assert.Equal("16-4", LevelManager.LevelToString(164));
        Assert.Equal("H3", LevelManager.LevelToString(10000030));

        LevelManager.Load();
        LevelManager.LoadRequire();
        // Level 5 starts open; level 11, "1-1", opens once levels 1 and 2 have scores, a score of
        // 0 included.
        Assert.True(LevelManager.IsUnlock(5));
        Assert.False(LevelManager.IsUnlock(11));
        LevelManager.SetScore(1, 2);
        LevelManager.SetScore(2, 0);
        Assert.True(LevelManager.IsUnlock(11));
        LevelManager.Save();
        DB.Save();

        // Only LevelManager and DB are reset, so the scores read back below come from the saved
        // data.
        Fresh.Restart(typeof(LevelManager), typeof(DB));
        LevelManager.Load();
        LevelManager.LoadRequire();
        Assert.Equal(2, LevelManager.GetScore(1));
        Assert.Equal(0, LevelManager.GetScore(2));

        // H1 is 10000010 and "1-2" is 12.
        int hidden = LevelManager.StringToLevel("H1"), either = LevelManager.StringToLevel("1-2");
        Assert.False(LevelManager.IsUnlock(hidden));
        Assert.False(LevelManager.IsUnlock(either));
        // Scoring 1-1 opens H1 but not 1-2, which opens only once level 2 is given a score of 3.
        LevelManager.SetScore(11, 1);
        Assert.True(LevelManager.IsUnlock(hidden));
        Assert.False(LevelManager.IsUnlock(either));
        LevelManager.SetScore(2, 3);
        Assert.True(LevelManager.IsUnlock(either));
        // With the extra item and character conditions, H1 stays locked when the item check
        // excludes Genie or the character check allows only level 2 and under. It opens when every
        // item passes and level 3 and under is allowed.
        Assert.False(LevelManager.IsUnlock(hidden, item => item.code != Item.Code.Genie));
        Assert.False(LevelManager.IsUnlock(hidden, null, c => c.level <= 2));
        Assert.True(LevelManager.IsUnlock(hidden, item => true, c => c.level <= 3));
    }

    [Fact]
    public void Characters_and_the_bag_are_created_chosen_and_kept_across_a_restart()
    {
        // Only these stores are reset on reload, so Skill and UnitInfo keep the tables
        // SkillInfo.Init loaded.
        System.Type[] stores = { typeof(Character), typeof(CharacterInfo), typeof(Inventory), typeof(DB) };
        Fresh.Start(typeof(Skill), typeof(UnitInfo), typeof(Character), typeof(CharacterInfo), typeof(Inventory), typeof(DB));
        SkillInfo.Init();

        // CreateCharacter returns the new character's index.
        Assert.Equal(0, Character.CreateCharacter(Human, Unit.Class.Wizard));
        Assert.Equal(1, Character.CreateCharacter(Elf, Unit.Class.Archer));
        CharacterData wizard = Character.Get(0);
        Assert.Equal(1, wizard.Level);
        // A new wizard starts at level 1 with Meteor at 1, its two default skills in the first
        // slots, and a FireStaff with unique id 1.
        Assert.Equal(1, wizard._skills[(int)Code.Meteor]);
        Assert.Equal(new[] { (int)Code.Meteor, (int)Code.MagicArmor }, new[] { wizard.getSkillSlotSkill(0), wizard.getSkillSlotSkill(1) });
        Assert.Equal((int)Item.Code.FireStaff, wizard.getSlot((int)ItemSlot.Type.Weapon1Hand).Code);
        Assert.Equal(1, wizard.getSlot((int)ItemSlot.Type.Weapon1Hand).UniqueID);

        // An index past the list prints an error and leaves the current character as it was.
        Assert.Contains("Error: Index Overflow", Scene.Printed(() => Character.Choose(5)));
        Assert.Same(wizard, Character.Current);
        // Removing index 1 succeeds once; a second try finds nothing and returns false.
        Assert.True(Character.Remove(1));
        Assert.False(Character.Remove(1));

        Inventory.Gold = 500;
        // The ring is added at level 2, as Get(0).Level shows after the reload.
        Assert.True(Inventory.Add((int)Item.Code.PowerRing, 2));
        Character.Save();
        Inventory.Save();
        DB.Save();

        Fresh.Restart(stores);
        CharacterInfo.Init();
        Inventory.Load();
        Assert.Equal(1, Character.Count);
        Assert.Equal((int)Unit.Class.Wizard, Character.Get(0).Class);
        Assert.Equal((int)Item.Code.FireStaff, Character.Get(0).getSlot(1).Code);
        Assert.Equal(500, Inventory.Gold);
        Assert.Equal((int)Item.Code.PowerRing, Inventory.Get(0).Code);
        Assert.Equal(2, Inventory.Get(0).Level);
        // After the reload, the next unique id handed out is 4.
        Assert.Equal(4, Inventory.CreateUniqueID());

        Character.CreateCharacter(Human, Unit.Class.Gunner);
        CharacterInfo.Init();
        // A character created after the reload is still counted after another CharacterInfo.Init.
        Assert.Equal(2, Character.Count);
    }
}
