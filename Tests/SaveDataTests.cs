/*
 * Checks that DB writes its values to data.dat and reads them back after Fresh.Restart resets it,
 * and that GameData reads settings from Resources.
 */
using System.IO;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void DB_reads_back_after_a_restart_what_it_saved()
    {
        string folder = Fresh.Start(typeof(DB));
        DB.Set("Gold", 120);
        DB.Set("Name", "Hero");
        DB.Save();
        // Two saves leave Index at 2 after the restart.
        DB.Save();

        Fresh.Restart(typeof(DB));

        Assert.True(File.Exists(Path.Combine(folder, "data.dat")));
        Assert.Equal(120, DB.Get<int>("Gold"));
        Assert.Equal("Hero", DB.Get<string>("Name"));
        Assert.Equal(2, DB.Get<int>("Index"));
        // A missing key reads as the type's default: 0 for int and null for string.
        Assert.Equal(0, DB.Get<int>("Missing"));
        Assert.Null(DB.Get<string>("Missing"));
    }

    [Fact]
    public void GameData_reads_the_settings_that_ship_in_Resources()
    {
        Fresh.Start(typeof(GameData));

        Assert.True(GameData.Exist());
        Assert.NotEmpty(GameData.Get<string>("LevelUnlock"));
        Assert.Null(GameData.Get<string>("Missing"));
    }
}
