/*
 * Spawns each enemy prefab near the player on a fresh map and checks its state machine, movement,
 * attack pattern and damage against PlayerManager.curHealth, which starts at 300. Tests either
 * sleep for fixed times or poll with WaitFor, and some record sequences of states, animator states
 * or health drops in 0.02 s steps to compare with an expected pattern. Several tests deactivate
 * and then reactivate an object to check that reuse from a pool resets it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// The player's health, 300 right after StartMap in every test here.
    /// </summary>
    static float Health => PlayerManager.instance.curHealth;

    /// <summary>
    /// Polls the condition every 0.02 s of game time until it holds or the time runs out, then
    /// checks it once more. A condition that becomes true on the final step therefore still counts.
    /// Returns whether it held.
    /// </summary>
    static bool WaitFor(System.Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f)
        {
            if (condition()) return true;
            Harness.Wait(0.02f);
        }
        return condition();
    }

    /// <summary>
    /// Instantiates the prefab on the ground at x and returns its component of type T.
    /// </summary>
    static T Spawn<T>(GameObject prefab, float x) => Spawner.Spawn(prefab, x).GetComponent<T>();

    [Fact]
    public void SkeletonChasesAndHurtsThePlayer()
    {
        Harness.StartMap(0);
        var enemy = Spawn<EnemySkeletonController>(Prefabs.enemy1Prefab, 8);
        Harness.Wait(0.5f);
        Assert.Equal(EnemyState.Move, enemy.enemyState);
        Assert.Equal(MoveState.Left, enemy.moveState);
        Assert.True(enemy.transform.position.x < 8);
        Assert.True(WaitFor(() => enemy.enemyState == EnemyState.Attack, 5));
        Assert.True(WaitFor(() => Health < 300, 1));
        // One skeleton hit of 6 arrives as 6 × 0.9 = 5.4, the same 0.9 ratio seen when 100 damage
        // to the player becomes 90.
        Assert.Equal(300 - 6 * 0.9f, Health, 3);
    }

    [Fact]
    public void AttackStaggersSkillKnocksDownAndLandingIsKnockUp()
    {
        Harness.StartMap(0);
        var enemy = Spawn<EnemySkeletonController>(Prefabs.enemy1Prefab, 6);
        var manager = enemy.GetComponent<EnemySkeletonManager>();
        Harness.Wait(0.1f);
        // Health is 60 on a fresh or reused skeleton; 20 damage removes 18 and leaves 42. The hit
        // also staggers the enemy into Behit for less than 0.45 s.
        manager.DamagedByAttack(20);
        Assert.Equal(42, manager.health, 3);
        Assert.Equal(EnemyState.Behit, enemy.enemyState);
        Harness.Wait(0.45f);
        Assert.Equal(EnemyState.Move, enemy.enemyState);

        float x = enemy.transform.position.x;
        // A skill hit throws the enemy up and back: it must rise above 0.5, land more than 2 units
        // right of where it stood, and switch to KnockUp on landing.
        manager.DamagedBySkill(20, false);
        Assert.Equal(EnemyState.KnockDown, enemy.enemyState);
        Harness.Wait(0.2f);
        Assert.True(enemy.transform.position.y > 0.5f);
        Assert.True(WaitFor(() => enemy.enemyState == EnemyState.KnockUp, 2));
        Assert.True(enemy.transform.position.x > x + 2);
        // A normal attack during KnockUp still removes 18, leaving 24, but keeps the state KnockUp
        // instead of staggering. The enemy returns to Move within 0.65 s.
        manager.DamagedByAttack(20);
        Assert.Equal(24, manager.health, 3);
        Assert.Equal(EnemyState.KnockUp, enemy.enemyState);
        Harness.Wait(0.65f);
        Assert.Equal(EnemyState.Move, enemy.enemyState);
    }

    [Fact]
    public void DeathDropsRewardsAndPooledEnemyComesBackWhole()
    {
        Harness.StartMap(0);
        var enemy = Spawn<EnemySkeletonController>(Prefabs.enemy1Prefab, 6);
        var manager = enemy.GetComponent<EnemySkeletonManager>();
        // This call must kill at once: the enemy enters Death, drops its Enemy tag, adds 2 souls
        // and brings the live-enemy count to -1.
        manager.DamagedByAttack(-1);
        Assert.Equal(EnemyState.Death, enemy.enemyState);
        Assert.Equal("Untagged", enemy.tag);
        Assert.Equal(2, GamePlayManager.instance.totalSoulReward);
        Assert.Equal(-1, GamePlayManager.instance.countCurEnemies);
        // After death, health must still read 60, even after a further skill hit.
        manager.DamagedBySkill(20, true);
        Assert.Equal(60, manager.health);
        // Within 3.5 s the body deactivates with its MeshRenderer still enabled, so a reused
        // instance is visible again.
        Harness.Wait(3.5f);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.True(enemy.GetComponent<MeshRenderer>().enabled);

        // Reactivation is how an enemy comes back from the pool; the Enemy tag, the Idle state and
        // health 60 must all return.
        enemy.gameObject.SetActive(true);
        Assert.Equal("Enemy", enemy.tag);
        Assert.Equal(EnemyState.Idle, enemy.enemyState);
        Assert.Equal(60, manager.health);
    }

    [Fact]
    public void ShieldSkeletonBlocksItsFirstThreeHits()
    {
        Harness.StartMap(0);
        var enemy = Spawn<Enemy4SkeletonController>(Prefabs.enemy4Prefab, 6);
        var manager = enemy.GetComponent<Enemy4SkeletonManager>();
        // The first three hits are blocked in the Defend animation and cost 6 in total, taking
        // health from 90 to 84. The fourth hit takes 15 of its 20 and staggers.
        for (int i = 0; i < 3; i++) manager.DamagedByAttack(20);
        Assert.Equal(90 - 6, manager.health, 3);
        Assert.Equal("Defend", enemy.GetComponent<Animator>().stateName);
        manager.DamagedByAttack(20);
        Assert.Equal(84 - 15, manager.health, 3);
        Assert.Equal(EnemyState.Behit, enemy.enemyState);
    }

    [Fact]
    public void BruteSwingsThreeLightThenOneHeavy()
    {
        Harness.StartMap(0);
        Spawn<Enemy3SkeletonController>(Prefabs.enemy3Prefab, 3.3f);
        var hits = new List<float>();
        float last = Health;
        // Samples health every 0.02 s for at most 12 s and records each drop until four are seen.
        // Drops are rounded to one decimal before they are compared.
        for (int i = 0; i < 600 && hits.Count < 4; i++)
        {
            Harness.Wait(0.02f);
            if (Health < last) { hits.Add(last - Health); last = Health; }
        }
        // Three equal light swings are followed by a heavy one that does exactly twice as much.
        Assert.Equal(new[] { 7.2f, 7.2f, 7.2f, 14.4f }, hits.Select(h => (float)System.Math.Round(h, 1)));
    }

    [Fact]
    public void CasterBacksAwayThenCastsBoltsAndEveryFourthAFirePillar()
    {
        Harness.StartMap(0);
        var caster = Spawn<Enemy5SkeletonController>(Prefabs.enemy5Prefab, 4);
        Harness.Wait(0.1f);
        // Spawned 4 units away, the caster first backs off to the right, then stops past x 4.5 in
        // Idle before it casts.
        Assert.Equal(EnemyState.MoveBack, caster.enemyState);
        Assert.Equal(MoveState.Right, caster.moveState);
        Assert.True(WaitFor(() => caster.enemyState == EnemyState.Idle, 3));
        Assert.True(caster.transform.position.x > 4.5f);
        Assert.True(WaitFor(() => Harness.Find("Magic(Clone)") != null, 3));
        Assert.True(WaitFor(() => Harness.Find("FirePillar(Clone)") != null, 10));
        // The fire pillar lands at the player's x, and by the end the bolts or the pillar have
        // hurt the player.
        Assert.Equal(PlayerController.instance.position.x, Harness.Find("FirePillar(Clone)").transform.position.x, 3);
        Assert.True(Health < 300);
    }

    [Fact]
    public void ArcherShootsArrowsAtThePlayer()
    {
        Harness.StartMap(0);
        Spawn<Enemy6SkeletonController>(Prefabs.enemy6Prefab, 8);
        Assert.True(WaitFor(() => Health < 300, 4));
        // A single arrow costs 5.4, and the "arrow" clip is played.
        Assert.Equal(300 - 5.4f, Health, 3);
        Assert.Contains("arrow", AudioSource.played);
    }

    [Fact]
    public void SpiderAttacksThreeTimesThenSilkBindsThePlayer()
    {
        Harness.StartMap(1);
        var spider = Spawn<SpiderMController>(Prefabs.spiderMPrefab, 3.8f);
        var attacks = new List<string>();
        Animator animator = spider.GetComponent<Animator>();
        string state = null;
        // Adds an entry only when the animator enters a new state whose name starts with Attack,
        // and stops once Attack2 is seen. Repeated Attack1 swings therefore count only when
        // another state comes between them.
        for (int i = 0; i < 600 && !attacks.Contains("Attack2"); i++)
        {
            Harness.Wait(0.02f);
            if (animator.stateName != state && animator.stateName.StartsWith("Attack")) attacks.Add(animator.stateName);
            state = animator.stateName;
        }
        Assert.Equal(new[] { "Attack1", "Attack1", "Attack1", "Attack2" }, attacks);
        // Once the silk has landed, holding left must leave the player's x unchanged for 0.5 s.
        Harness.Wait(0.6f);
        float x = PlayerController.instance.position.x;
        Harness.Run("axis -1");
        Harness.Wait(0.5f);
        Assert.Equal(x, PlayerController.instance.position.x, 3);
    }

    [Fact]
    public void SpiderBearsChildrenCountedAsLiveEnemies()
    {
        Harness.StartMap(1);
        Spawn<SpiderMController>(Prefabs.spiderMPrefab, 20);
        // The mother is spawned directly, so the count reflects only her children. The count must
        // reach 2, and once the children are born it must match the number of SpiderC clones, 2 or
        // 3, all walking.
        Assert.True(WaitFor(() => GamePlayManager.instance.countCurEnemies >= 2, 10));
        Harness.Wait(1.5f);
        var children = Engine.SceneObjects().Where(go => go.name == "SpiderC(Clone)").Select(go => go.GetComponent<SpiderCController>()).ToList();
        Assert.InRange(children.Count, 2, 3);
        Assert.Equal(children.Count, GamePlayManager.instance.countCurEnemies);
        Assert.All(children, c => Assert.True(c.GetComponent<Entity>().isBorn));
        Assert.All(children, c => Assert.Equal(EnemyState.Move, c.enemyState));
    }

    [Fact]
    public void MaokaiThrowsChildThatHopsRunsAndExplodes()
    {
        Harness.StartMap(1);
        Spawn<MaokaiMController>(Prefabs.maokaiMPrefab, 40);
        // The thrown child must pass through Throwing, Jumping, Move and Death in that order. Its
        // explosion does 12 × 0.9 = 10.8 and plays the "explosion" clip.
        Assert.True(WaitFor(() => Harness.Find("MaokaiC(Clone)") != null, 12));
        var child = Harness.Find<MaokaiCController>("MaokaiC(Clone)");
        Assert.Equal(EnemyState.Throwing, child.enemyState);
        Assert.True(WaitFor(() => child.enemyState == EnemyState.Jumping, 3));
        Assert.True(WaitFor(() => child.enemyState == EnemyState.Move, 3));
        Assert.True(WaitFor(() => child.enemyState == EnemyState.Death, 10));
        Harness.Wait(0.5f);
        Assert.Equal(300 - 12 * 0.9f, Health, 3);
        Assert.Contains("explosion", AudioSource.played);
        // The live count is back to 0 after the child dies, and a reused child restarts in its
        // Idle animation.
        Assert.Equal(0, GamePlayManager.instance.countCurEnemies);
        Harness.Wait(1f);
        Assert.False(child.gameObject.activeSelf);
        child.gameObject.SetActive(true);
        Assert.Equal("Idle", child.GetComponent<Animator>().stateName);
    }

    [Fact]
    public void PooledMaokaiHitsWithTheDamageOfItsNewWave()
    {
        Harness.StartMap(1);
        GameObject maokai = Spawner.Spawn(Prefabs.maokaiMPrefab, 3);
        Assert.True(WaitFor(() => Health < 300, 5));
        float first = 300 - Health;
        // scaleDamage is changed while the object is inactive, as for a pooled maokai reused in a
        // later wave. Its next hit must be exactly double the first, so damage has to follow the
        // value set before it is enabled.
        maokai.SetActive(false);
        maokai.GetComponent<Entity>().scaleDamage = 2;
        maokai.SetActive(true);
        float before = Health;
        Assert.True(WaitFor(() => Health < before, 5));
        Assert.Equal(2 * first, before - Health, 3);
    }

    [Fact]
    public void MothersGetUpAfterASkillThenWalkAndTakeTheSword()
    {
        Harness.StartMap(1);
        var mothers = new EnemySkeletonController[] { Spawn<SpiderMController>(Prefabs.spiderMPrefab, 4), Spawn<MaokaiMController>(Prefabs.maokaiMPrefab, 4.5f) };
        // Skill2 from the player UI knocks both mothers down. They must get up, walk back inside x
        // 6 and then lose health to the attack button.
        Harness.Run("click PlayerUI Skill2");
        Harness.Wait(0.4f);
        Assert.All(mothers, m => Assert.Equal("KnockDown", m.GetComponent<Animator>().stateName));
        Assert.True(WaitFor(() => mothers.All(m => m.enemyState != EnemyState.KnockUp), 3));
        Assert.True(WaitFor(() => mothers.All(m => m.transform.position.x < 6), 5));
        float[] health = mothers.Select(m => m.GetComponent<EnemySkeletonManager>().health).ToArray();
        Harness.Run("down AttackButton");
        Harness.Wait(1.5f);
        Assert.All(mothers.Zip(health), p => Assert.True(p.First.GetComponent<EnemySkeletonManager>().health < p.Second));
    }

    [Fact]
    public void BuffaloAttacksTwiceThenDashesToTheBorderAndStunsOnAStone()
    {
        Harness.StartMap(1);
        var boss = Spawn<BossBuffaloController>(Prefabs.buffaloPrefab, 5);
        var states = new List<BuffaloState>();
        // Records each distinct boss state in order until EndDash. Idle and Move are filtered out
        // before the comparison, leaving two attacks followed by a full dash.
        for (int i = 0; i < 600 && !states.Contains(BuffaloState.EndDash); i++)
        {
            Harness.Wait(0.02f);
            if (states.LastOrDefault() != boss.bossState) states.Add(boss.bossState);
        }
        Assert.Equal(new[] { BuffaloState.Attack, BuffaloState.Attack, BuffaloState.StartDash, BuffaloState.Dashing, BuffaloState.EndDash },
            states.Where(s => s != BuffaloState.Idle && s != BuffaloState.Move));
        // The dash ends exactly on the camera's left border.
        Assert.Equal(GamePlayManager.instance.leftBorderCam.position.x, boss.transform.position.x, 3);
        Assert.True(Health < 300);

        // A trigger tagged BossStone at x 6 must stun the boss and be deactivated, and the stun
        // must be over within 2.1 s.
        GameObject stone = new GameObject("Stone") { tag = "BossStone" };
        stone.AddComponent<Collider>().isTrigger = true;
        stone.transform.position = new Vector3(6, 1, 0);
        Assert.True(WaitFor(() => boss.bossState == BuffaloState.Stun, 15));
        Assert.False(stone.activeSelf);
        Harness.Wait(2.1f);
        Assert.NotEqual(BuffaloState.Stun, boss.bossState);
    }

    [Fact]
    public void BuffaloThrowsRocksThreeInRageWithArmourAndRewards()
    {
        Harness.StartMap(1);
        var boss = Spawn<BossBuffaloController>(Prefabs.buffaloPrefab, 16);
        var manager = boss.GetComponent<BossBuffaloManager>();
        boss.gameObject.SetActive(false);
        boss.GetComponent<Entity>().scaleArmor = 2;
        boss.gameObject.SetActive(true);
        // With scaleArmor 2 applied on reactivation, 100 damage removes 60 of the boss's 800.
        manager.DamagedByAttack(100);
        Assert.Equal(800 - 60, manager.curHealth, 3);

        int Stones() => Engine.SceneObjects().Count(go => go.name == "Stone(Clone)");
        Assert.True(WaitFor(() => Stones() == 1, 8));
        Assert.Equal(BuffaloState.Throw, boss.bossState);

        // A further 600 damage puts the boss in rage and creates a Rage object. In rage, its
        // throws bring the stone count to 3.
        manager.DamagedByAttack(600);
        Assert.True(boss.isRage);
        Assert.NotNull(Harness.Find("Rage"));
        boss.transform.position = new Vector3(16, 0, 0);
        Assert.True(WaitFor(() => Stones() == 3, 20));

        // Death gives 20 souls in total and drops five Coin10 objects.
        manager.DamagedByAttack(10000);
        Assert.Equal(BuffaloState.Death, boss.bossState);
        Assert.Equal(20, GamePlayManager.instance.totalSoulReward);
        Assert.Equal(5, Engine.SceneObjects().Count(go => go.name == "Coin10(Clone)"));

        // A stone reused from the pool restarts in Up, about 0.6 from where it was placed.
        var stone = Engine.SceneObjects().First(go => go.name == "Stone(Clone)").GetComponent<BossBuffaloStone>();
        Assert.NotEqual(StoneState.Up, stone.stoneState);
        stone.gameObject.SetActive(false);
        stone.transform.position = Vector3.zero;
        stone.gameObject.SetActive(true);
        Harness.Wait(0.1f);
        Assert.Equal(StoneState.Up, stone.stoneState);
        Assert.Equal(0.6f, stone.transform.position.magnitude, 1);

        // After 5.5 s the boss deactivates. Reactivation must clear rage, remove the Rage object,
        // restore the Enemy tag and resume moving.
        Harness.Wait(5.5f);
        Assert.False(boss.gameObject.activeSelf);
        boss.gameObject.SetActive(true);
        Assert.Equal("Enemy", boss.tag);
        Assert.False(boss.isRage);
        Assert.Null(Harness.Find("Rage"));
        Assert.True(WaitFor(() => boss.bossState == BuffaloState.Move, 1));
    }

    [Fact]
    public void HecarimHitboxHurtsByItsData()
    {
        Harness.StartMap(0);
        // Playing the Attack animation directly drives the hitbox, which deals 25 × 0.9 = 22.5.
        Spawner.Spawn(Prefabs.hecarimPrefab, 3.5f).GetComponent<Animator>().Play("Attack", 0, 0);
        Harness.Wait(0.5f);
        Assert.Equal(300 - 25 * 0.9f, Health, 3);
    }
}
