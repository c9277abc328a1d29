/*
 * Runs map 0 through its waves. The player walks right to start a wave, the test kills all
 * enemies, and then it checks the camera and player clamps, the enemy counts, and the coin, soul
 * and item drops. The last tests clear all three waves and check the end screen, the missions, the
 * rewards and the saved map progress. Tests that change fields on shared MapDetail prefabs restore
 * them in finally blocks so later tests see the original values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WaveTests
{
    /// <summary>
    /// Lists scene objects that carry a component of type T, including interface types.
    /// </summary>
    static List<GameObject> Alive<T>() => Engine.SceneObjects().Where(go => go.GetComponent<T>() != null).ToList();

    /// <summary>
    /// Walking right for 1.6 s is enough to start the first wave.
    /// </summary>
    static void StartFirstWave()
    {
        Harness.StartMap(0);
        Harness.Run("axis 1");
        Harness.Wait(1.6f);
        Harness.Run("axis 0");
    }

    static void KillAll()
    {
        foreach (GameObject enemy in Alive<IEnemyDamagedByAttack>())
            if (enemy.CompareTag("Enemy")) enemy.GetComponent<IEnemyDamagedByAttack>().DamagedByAttack(-1);
        foreach (GameObject coin in Alive<CoinManager>()) coin.SetActive(false);
    }

    [Fact]
    public void WalkingRightStartsWaveThatSpawnsScaledEnemiesAndOpensTheNext()
    {
        StartFirstWave();
        GamePlayManager gm = GamePlayManager.instance;
        Assert.True(gm.isStartWave);
        // While a wave runs, the camera is held to x 9 to 15 and the player to x 24 or less.
        Assert.Equal(9, CameraFollow.instance.clampXLeft);
        Assert.Equal(15, CameraFollow.instance.clampXRight);
        Assert.Equal(24, PlayerController.instance.clampXRight);
        Assert.Null(Harness.Find("Arrow"));

        // After 4 s, five enemies have spawned and all lie within 0 to 24.
        Harness.Wait(4f);
        List<GameObject> enemies = Alive<EnemySkeletonManager>();
        Assert.Equal(5, enemies.Count);
        Assert.Equal(5, gm.countCurEnemies);
        Assert.All(enemies, e => Assert.InRange(e.transform.position.x, 0, 24));

        KillAll();
        Assert.All(enemies, e => Assert.Equal(EnemyState.Death, e.GetComponent<EnemySkeletonController>().enemyState));
        Assert.False(gm.isStartWave);
        Assert.NotNull(Harness.Find("Arrow"));
        // Clearing the wave lifts the player's right clamp to 1000 and shows the arrow.
        Assert.Equal(1000, PlayerController.instance.clampXRight);
        Harness.Wait(3f);
        Transform bar = Harness.Find("WaveBar3").transform;
        // After 3 s the wave slider sits at the first child of WaveBar3.
        Assert.Equal(bar.GetChild(0).localPosition.x, Harness.Find("WaveSlider").transform.localPosition.x);
    }

    [Fact]
    public void WaveWaitsForLiveEnemiesThatDoNotCountTowardItsTarget()
    {
        StartFirstWave();
        Harness.Wait(4f);
        GamePlayManager gm = GamePlayManager.instance;
        // One extra count is added for an enemy that is never spawned. Killing the five real
        // enemies therefore leaves the wave running.
        gm.countCurEnemies++;
        KillAll();
        Assert.True(gm.isStartWave);
        // Counting that extra enemy ends the wave and resets totalKillEnemyWave to 0.
        gm.IncToTalKillWave(true);
        Assert.False(gm.isStartWave);
        Assert.Equal(0, gm.totalKillEnemyWave);
    }

    [Fact]
    public void KillDropsCoinsAndSoulThatArePickedUp()
    {
        Harness.StartMap(0);
        GamePlayManager gm = GamePlayManager.instance;
        Vector3 player = PlayerController.instance.position;
        // A death worth 27 coins and 3 souls splits into coins of 10, 10, 5, 1 and 1, which sum to
        // 27.
        gm.EnemyDeath(new Vector3(player.x + 6, 0, 0), 27, 3);
        var coins = Alive<CoinManager>().Select(c => c.GetComponent<CoinManager>().coinValue).OrderBy(v => v);
        Assert.Equal(new[] { 1, 1, 5, 10, 10 }, coins);
        Assert.Equal(3, gm.totalSoulReward);

        Harness.Wait(0.6f);
        Vector3 soul = Alive<SoulManager>().Single().transform.position;
        // After 0.6 s the soul has moved to within 0.1 of a point one unit above the player.
        Assert.True(Vector3.Distance(soul, player + Vector3.up) < 0.1f);

        GameObject coin = Alive<CoinManager>().First(c => c.GetComponent<CoinManager>().coinValue == 10);
        coin.transform.position = player + Vector3.up;
        Harness.Wait(0.1f);
        Assert.False(coin.activeSelf);
        Assert.Equal(10, gm.totalCoinReward);
        Assert.Contains("coin", AudioSource.played);
        Assert.Contains(Engine.SceneObjects(), go => go.GetComponent<Text>()?.text == "+10");

        GameObject blinked = Alive<CoinManager>().First();
        // A coin left alone for 6.2 s turns itself off. When it is turned on again, its sprite
        // renderer is enabled.
        Harness.Wait(6.2f);
        Assert.False(blinked.activeSelf);
        blinked.SetActive(true);
        Assert.True(blinked.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void DropRollPicksByCumulativeRateAndItsPickupAddsEquipment()
    {
        MapDetail map = Prefabs.maps[0].GetComponent<MapDetail>();
        float rate = map.dropRateItem;
        List<ItemDrop> drops = map.itemDrops;
        // The drop settings are changed on the shared prefab, so finally puts them back even if an
        // assert fails.
        try
        {
            // With a map drop rate of 0, no item drops even though the second entry's own rate is
            // 100.
            map.dropRateItem = 0;
            map.itemDrops = new List<ItemDrop> { new ItemDrop { id = 0, dropRate = 0 }, new ItemDrop { id = 1, dropRate = 100 } };
            Harness.StartMap(0);
            GamePlayManager gm = GamePlayManager.instance;
            gm.CheckDropItem(new Vector3(4, 1, 0));
            Assert.Empty(Alive<Item>());

            map.dropRateItem = 100;
            gm.CheckDropItem(new Vector3(6, 1, 0));
            Harness.Wait(0.5f);
            GameObject item = Alive<Item>().Single();
            // The entry with rate 100 is picked over the one with rate 0, and its item has type 2.
            // Picking it up adds one armor.
            Assert.Equal(2, item.GetComponent<Item>().type);
            item.transform.position = PlayerController.instance.position;
            Harness.Wait(0.1f);
            Assert.Empty(Alive<Item>());
            Assert.Single(ItemsManager.instance.listArmors.listArmors);
        }
        finally
        {
            map.dropRateItem = rate;
            map.itemDrops = drops;
        }
    }

    /// <summary>
    /// Starts each of the three waves by walking right until isStartWave turns true, then waits 4 s
    /// for spawns. Only the first two waves are killed, so the caller can set things up before the
    /// last kill.
    /// </summary>
    static void ClearMap()
    {
        GamePlayManager gm = GamePlayManager.instance;
        for (int wave = 0; wave < 3; wave++)
        {
            Harness.Run("axis 1");
            while (!gm.isStartWave) Harness.Wait(0.1f);
            Harness.Run("axis 0");
            Harness.Wait(4f);
            if (wave < 2) KillAll();
        }
    }

    [Fact]
    public void LastWaveEndsMapWithStarsRewardsAndNextMap()
    {
        Harness.StartMap(0);
        // Stores Hash.En(5) under this key before the map ends. The test then expects the decoded
        // value to equal 5 plus the souls earned, less the cost of the levels gained.
        PlayerPrefs.SetInt("ahuuhhu", Hash.En(5));
        ClearMap();
        GamePlayManager gm = GamePlayManager.instance;
        KillAll();
        int coins = gm.totalCoinReward;
        Harness.Wait(0.2f);
        // Time is slowed 0.2 s after the last kill and stopped completely 3.7 s after it.
        Assert.True(Time.timeScale < 1);
        Harness.Wait(3.5f);

        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Intro2", Harness.Find<Animator>("WingWin").stateName);
        Assert.Equal("Clear map 1", Harness.Find<Text>("Mission0").text);
        Assert.Equal("Keep 50% health", Harness.Find<Text>("Mission1").text);
        Assert.Equal("Reach a 10 hit combo", Harness.Find<Text>("Mission2").text);
        Assert.NotNull(Harness.Find("Done1"));
        // Only the first two missions are marked done, which matches the 2 stars saved for map 0
        // and the 40 coins added.
        Assert.Null(Harness.Find("Done2"));
        Assert.Equal(coins + 40, gm.totalCoinReward);
        Assert.Equal(gm.totalCoinReward, PlayerProfile.GetCoin());
        Assert.Equal(gm.totalSoulReward, Hash.De(PlayerPrefs.GetInt("window98")));
        Assert.Equal(gm.totalCoinReward.ToString(), Harness.Find<Text>("EndCoin").text);
        Assert.Contains("win", AudioSource.played);

        ListMap maps = PlayerProfile.GetMaps();
        Assert.Equal(3, maps.listMaps[0].state);
        Assert.Equal(2, maps.listMaps[0].star);
        // The next map becomes state 1 and the cleared map becomes 3.
        Assert.Equal(1, maps.listMaps[1].state);
        int level = PlayerProfile.GetDataPlayer().level;
        Assert.True(level > 1);
        int exp = 5 + gm.totalSoulReward;
        // Each level l reached costs 10 times l. Going from level 1 to level 3 subtracts 10 + 20 =
        // 30.
        for (int l = 1; l < level; l++) exp -= 10 * l;
        Assert.Equal(exp, Hash.De(PlayerPrefs.GetInt("ahuuhhu")));
    }

    [Fact]
    public void MissionsFailedFromLastSlotAndDoneMapStaysDone()
    {
        Harness.StartMap(0);
        // Marks map 1 as state 3 beforehand, so the end of the map must not lower it to 1.
        GamePlayManager.listMaps.listMaps[1].state = 3;
        ClearMap();
        // At 1 health the health mission fails, and its text moves to the last slot, Mission2.
        PlayerManager.instance.curHealth = 1;
        KillAll();
        int coins = GamePlayManager.instance.totalCoinReward;
        Harness.Wait(3.7f);
        Assert.Equal("Clear map 1", Harness.Find<Text>("Mission0").text);
        Assert.Equal("Keep 50% health", Harness.Find<Text>("Mission2").text);
        Assert.Equal("Reach a 10 hit combo", Harness.Find<Text>("Mission1").text);
        Assert.Null(Harness.Find("Done1"));
        Assert.Equal("Intro1", Harness.Find<Animator>("WingWin").stateName);
        // One mission met, plus the failed health mission and the other slot, gives 20 extra coins
        // instead of 40.
        Assert.Equal(coins + 20, GamePlayManager.instance.totalCoinReward);
        Assert.Equal(3, PlayerProfile.GetMaps().listMaps[1].state);
    }

    [Fact]
    public void LastMapInTheListEndedWithNoMissionMetIsSavedDone()
    {
        MapDetail map = Prefabs.maps[0].GetComponent<MapDetail>();
        List<MissionInGame> missions = map.listMissionInGame;
        try
        {
            // Three missions of id 2 with value 1000 are made so that none can be met.
            map.listMissionInGame = Enumerable.Repeat(new MissionInGame { id = 2, value = 1000 }, 3).ToList();
            Harness.StartMap(0);
            // Trims the list to map 0 only, so no next map exists to unlock. The map must still
            // end with no errors and be saved with state 3.
            GamePlayManager.listMaps.listMaps.RemoveRange(1, GamePlayManager.listMaps.listMaps.Count - 1);
            ClearMap();
            KillAll();
            int coins = GamePlayManager.instance.totalCoinReward;
            Harness.Wait(3.7f);
            Assert.Empty(Engine.errors);
            Assert.Equal(coins, PlayerProfile.GetCoin());
            Assert.Equal(3, PlayerProfile.GetMaps().listMaps.Single().state);
        }
        finally
        {
            map.listMissionInGame = missions;
        }
    }
}
