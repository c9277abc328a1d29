/*
 * Checks the first-play defaults written to PlayerPrefs and the way they read back, the Hash
 * encode and decode round trip, and PlayerData.Upgrade.
 */
using UnityEngine;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void FirstPlaySavesDefaultsThatReadBack()
    {
        Harness.Load("Title");
        // Clears all saved prefs so PlayerFirstPlay writes fresh defaults.
        PlayerPrefs.DeleteAll();
        PlayerProfile.PlayerFirstPlay(Prefabs.player);
        Assert.Equal("I'm Dino", PlayerProfile.GetName());
        Assert.Equal(0, PlayerProfile.GetCoin());
        Assert.Equal(Hash.En(0), PlayerPrefs.GetInt("system32"));
        PlayerData data = PlayerProfile.GetDataPlayer();
        Assert.Equal((20f, 10f, 300f, 1), (data.damage, data.armor, data.health, data.level));

        ListMap maps = PlayerProfile.GetMaps();
        Assert.Equal(30, maps.listMaps.Count);
        Assert.Equal(1, maps.listMaps[0].state);
        // Entries 1 to 29 are the 29 maps after the first. All must have state 2, while the first
        // has state 1.
        Assert.All(maps.listMaps.GetRange(1, 29), m => Assert.Equal(2, m.state));

        maps.listMaps[3].star = 2;
        PlayerProfile.SaveMaps(maps);
        Assert.Equal(2, PlayerProfile.GetMaps().listMaps[3].star);
    }

    [Fact]
    public void HashAndLevelUpSteps()
    {
        // De must undo En, and En must actually change the value.
        Assert.Equal(12345, Hash.De(Hash.En(12345)));
        Assert.NotEqual(12345, Hash.En(12345));
        var data = new PlayerData { damage = 20, health = 300, armor = 10, level = 1 };
        data.Upgrade();
        data.Upgrade();
        // Two upgrades from 20/300/10 at level 1 add 10 damage, 40 health, 4 armor and 2 levels in
        // total.
        Assert.Equal((30f, 340f, 14f, 3), (data.damage, data.health, data.armor, data.level));
    }
}
