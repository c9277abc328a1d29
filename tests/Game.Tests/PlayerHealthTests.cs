/*
 * Checks PlayerManager's damage, stagger, knock-down and silk locks, stats from saved items, life
 * steal, the death flow and the combo counter on a fresh map 0. Whether the player can move is
 * measured by WalkFor.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerHealthTests
{
    static PlayerManager Manager => PlayerManager.instance;

    /// <summary>
    /// Holds right for the given seconds, releases, and returns the x distance covered; 0 means the
    /// player could not move.
    /// </summary>
    static float WalkFor(float seconds)
    {
        float x = PlayerController.instance.position.x;
        Harness.Run("axis 1");
        Harness.Wait(seconds);
        Harness.Run("axis 0");
        return PlayerController.instance.position.x - x;
    }

    [Fact]
    public void HitTakesDamageLessArmourAndStaggers()
    {
        Harness.StartMap(0);
        Manager.DamagedByAttack(100);
        // 100 damage leaves 210, so 90 is taken, and the health bar shows 210 / 300 = 0.7.
        Assert.Equal(300 - 90, Manager.curHealth);
        Assert.Equal(0.7f, Harness.Find<Image>("HealthBar").fillAmount, 3);
        // A stagger blocks walking for at least 0.2 s and is over within the next 0.3 s.
        Assert.Equal(0, WalkFor(0.2f));
        Assert.True(WalkFor(0.3f) > 0.5f);
    }

    [Fact]
    public void KnockDownAndSilkStopWalkingForTheirTime()
    {
        Harness.StartMap(0);
        Manager.DamagedBySkill(10);
        // A knock-down blocks walking for 0.9 s; silk blocks it for its given 1.5 s.
        Assert.Equal(0, WalkFor(0.9f));
        Assert.True(WalkFor(0.3f) > 0.5f);
        Harness.Wait(0.1f);
        Manager.DamagedBySilk(10, 1.5f);
        Assert.Equal(0, WalkFor(1.4f));
        Assert.True(WalkFor(0.3f) > 0.5f);
    }

    [Fact]
    public void StatsComeFromPlayerDataAndSelectedItems()
    {
        // The lists are saved before the map loads, so PlayerManager reads them when the game
        // starts.
        Harness.StartMap(0, () =>
        {
            var sword = new BaseItem { typeItem = 1, damage = 10, isSelect = true };
            sword.options[0].value = 50;
            var swords = new ListSword();
            swords.AddSword(sword);
            PlayerPrefs.SetString("ListSword", JsonUtility.ToJson(swords));
            var rings = new ListRing();
            rings.AddRing(new BaseItem { typeItem = 3, perRateCrit = 100, isSelect = true });
            PlayerPrefs.SetString("ListRing", JsonUtility.ToJson(rings));
            var pendants = new ListPendant();
            pendants.AddPendant(new BaseItem { typeItem = 4, perIncHealth = 10, isSelect = true });
            PlayerPrefs.SetString("ListPendant", JsonUtility.ToJson(pendants));
        });
        // Expected stats: damage 30, max health 330 (10% above 300 from the pendant), and skill
        // level 2 dealing 30 × 3 × 2 = 180.
        Assert.Equal(30, Manager.damage);
        Assert.Equal(330, Manager.maxHealth, 3);
        Assert.Equal(30 * 3 * 2, Manager.CaculateDamageSKill(2));

        Manager.curHealth = 100;
        // A life steal of 100 heals 50 here, from 100 to 150, while 1000 stops at the max health
        // of 330.
        Manager.LifeSteal(100, Vector3.zero);
        Assert.Equal(150, Manager.curHealth);
        Manager.LifeSteal(1000, Vector3.zero);
        Assert.Equal(330, Manager.curHealth, 3);
        Assert.Equal(1, Harness.Find<Image>("HealthBar").fillAmount);
    }

    [Fact]
    public void DeathShowsFailedPanelOnceWithRewardsKept()
    {
        Harness.StartMap(0);
        GamePlayManager.instance.AddTotalCoinReward(12);
        Manager.DamagedByAttack(10000);
        // The second lethal hit checks that the failed panel and the "lose" sound still come only
        // once.
        Manager.DamagedByAttack(10000);
        Assert.Equal(0, Harness.Find<Image>("HealthBar").fillAmount);
        Assert.Equal(0, WalkFor(0.5f));
        Harness.Wait(4.5f);
        // After 4.5 s time is paused and the failed panel shows the 12 coins. The coins are also
        // saved to the profile, and map 0 keeps state 1.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Harness.Find("FailedPanel"));
        Assert.Equal("12", Harness.Find<Text>("FailedCoin").text);
        Assert.Equal("Keep 50% health", Harness.Find<Text>("FailedMission1").text);
        Assert.Equal(12, PlayerProfile.GetCoin());
        Assert.Single(AudioSource.played, "lose");
        Assert.Equal(1, PlayerProfile.GetMaps().listMaps[0].state);
    }

    [Fact]
    public void HitsCountIntoComboThatHidesAfterItsTime()
    {
        Harness.StartMap(0);
        // Each CaculateDamageSKill call counts as one hit. Three calls show "3 HIT", the combo
        // hides within 1.5 s, the next call restarts at "1 HIT", and maxCombo keeps 3.
        for (int i = 0; i < 3; i++) Manager.CaculateDamageSKill(2);
        Harness.Wait(0.1f);
        Assert.Equal("3 HIT", Harness.Find<Text>("ComboText").text);
        Harness.Wait(1.5f);
        Assert.Null(Harness.Find("Combo"));
        Manager.CaculateDamageSKill(2);
        Assert.Equal("1 HIT", Harness.Find<Text>("ComboText").text);
        Assert.Equal(3, GamePlayManager.instance.maxCombo);
    }
}
