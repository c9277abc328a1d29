/*
 * These tests drive the player through Harness commands and timed waits on map 0, then read state
 * from PlayerController.instance, scene objects and UI images. Each test restarts the map first,
 * so none depends on state left by another. The tests cover movement limits, held and clicked
 * attacks, dash cooldown and its ghost effects, skill hitboxes, and how many waves Skill3 sends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    static PlayerController Player => PlayerController.instance;

    /// <summary>
    /// Counts every scene object with the exact name, including inactive pooled copies if
    /// SceneObjects returns them.
    /// </summary>
    static int Active(string name) => Engine.SceneObjects().Count(go => go.name == name);

    [Fact]
    public void WalksByKeysAndJoystickWithinClamps()
    {
        Harness.StartMap(0);
        // Half a second of full right input must leave x between 3.5 and 4.6.
        Harness.Run("axis 1");
        Harness.Wait(0.5f);
        Assert.Equal(MoveState.Right, Player.moveState);
        Assert.InRange(Player.position.x, 3.5f, 4.6f);
        Harness.Run("axis 0");
        // Holding the joystick for 1.5 s walks far enough left that x should stop at the left
        // clamp of 0, facing 180 degrees.
        Harness.Run("down Joystick 50 100");
        Harness.Wait(1.5f);
        Assert.Equal(MoveState.Left, Player.moveState);
        Assert.Equal(180, Player.transform.eulerAngles.y, 3);
        Assert.Equal(0, Player.position.x, 3);
        Harness.Run("up Joystick");
        Harness.Wait(0.1f);
        Assert.Equal(MoveState.Idle, Player.moveState);
    }

    [Fact]
    public void HeldAttackChainsOneHitAtATimeAndResetsAfterPause()
    {
        Harness.StartMap(0);
        GameObject enemy = Spawner.Spawn(Prefabs.enemy1Prefab, 3.5f);
        Harness.Run("down AttackButton");
        // The attack counter is 1 as soon as the button goes down, with no wait.
        Assert.Equal(1, Player.curAttack);
        Harness.Wait(0.2f);
        Assert.Equal(1, Player.curAttack);
        Assert.Equal("Slash0", Harness.Find<Animator>("Slash0").stateName);
        // Across 1.5 s of holding, curAttack stays 1 while the combo reaches 3 or more, so each
        // held swing restarts the chain at its first hit.
        Harness.Wait(1.3f);
        Assert.Equal(1, Player.curAttack);
        // The enemy passes if it lost health or if it is no longer tagged Enemy.
        Assert.True(enemy.GetComponent<EnemySkeletonManager>().health < 60 || !enemy.CompareTag("Enemy"));
        Assert.True(GamePlayManager.instance.maxCombo >= 3);
        Harness.Run("up AttackButton");
        Harness.Wait(0.3f);
        Harness.Run("click PlayerUI Attack");
        // A click 0.3 s after release goes on to the second attack.
        Assert.Equal(2, Player.curAttack);
        Harness.Wait(1f);
        Harness.Run("click PlayerUI Attack");
        // After a 1 s pause the chain starts over at 1.
        Assert.Equal(1, Player.curAttack);
    }

    [Fact]
    public void DashLeavesGhostsAndCoolsDown()
    {
        Harness.StartMap(0);
        Harness.Run("click PlayerUI Dash");
        Harness.Wait(0.1f);
        Assert.True(Active("Ghost(Clone)") >= 2);
        Assert.Equal("Dash", Harness.Find("Ghost(Clone)").GetComponent<Animator>().stateName);
        Harness.Wait(0.3f);
        float x = Player.position.x;
        Assert.InRange(x, 4, 7);
        // The cooldown mask is part filled 0.3 s after the dash.
        Assert.InRange(Harness.Find<Image>("DashMask").fillAmount, 0.1f, 0.4f);
        Harness.Run("click PlayerUI Dash");
        // A dash clicked during cooldown must not move the player.
        Assert.Equal(x, Player.position.x, 3);
        Harness.Wait(2f);
        Assert.Equal(0, Harness.Find<Image>("DashMask").fillAmount);
        Harness.Run("click PlayerUI Dash");
        Harness.Wait(0.3f);
        Assert.True(Player.position.x > x + 2);
        // The rejected click is not counted, so two dashes succeeded out of three clicks.
        Assert.Equal(2, GamePlayManager.instance.countDash);
    }

    [Fact]
    public void ADashThatCutsASwingClosesTheSword()
    {
        Harness.StartMap(0);
        Harness.Run("down AttackButton");
        Harness.Wait(0.12f);
        Assert.NotNull(Harness.Find("Sword"));
        Harness.Run("up AttackButton");
        Harness.Run("click PlayerUI Dash");
        // Dashing mid-swing removes the sword at once, and the 1 s wait checks that it does not
        // come back.
        Assert.Null(Harness.Find("Sword"));
        Harness.Wait(1f);
        Assert.Null(Harness.Find("Sword"));
    }

    [Fact]
    public void SkillsOpenTheirHitboxesAndCount()
    {
        Harness.StartMap(0);
        Harness.Run("click PlayerUI Skill1");
        Harness.Wait(0.25f);
        Assert.NotNull(Harness.Find("Skill1A"));
        Harness.Wait(0.35f);
        Assert.NotNull(Harness.Find("Skill1B"));
        Assert.Equal(1, Player.curSkill1);
        Harness.Wait(0.6f);
        Harness.Run("click PlayerUI Skill2");
        Harness.Wait(0.35f);
        Assert.NotNull(Harness.Find("Skill2"));
        Harness.Wait(0.6f);
        Harness.Run("click PlayerUI Skill3");
        Harness.Wait(0.1f);
        // Exactly one Skill3 clone is active 0.1 s after the cast, and none is active 2 s later.
        Assert.Equal(1, Active("Skill3(Clone)"));
        Harness.Wait(2f);
        Assert.Equal(0, Active("Skill3(Clone)"));
        Assert.Equal(3, GamePlayManager.instance.countSkill);
        Harness.Run("click PlayerUI Skill1");
        // Clicking Skill1 again while its mask is still 70 to 95 percent full is not counted.
        Assert.Equal(3, GamePlayManager.instance.countSkill);
        Assert.InRange(Harness.Find<Image>("Skill1Mask").fillAmount, 0.7f, 0.95f);
    }

    [Fact]
    public void SkillThreeSendsNumberSkill3WavesThatKnockEnemiesDown()
    {
        Harness.StartMap(0);
        var enemy = Spawner.Spawn(Prefabs.enemy1Prefab, 8).GetComponent<EnemySkeletonController>();
        int sent = 0;
        Harness.Run("click PlayerUI Skill3");
        // Polls 100 times at 0.02 s, about 2 s in all, and keeps the highest curSkill3 seen.
        for (int i = 0; i < 100; i++)
        {
            // The cast to int? makes Max return null on an empty sequence instead of throwing, and
            // ?? then keeps the previous peak.
            sent = System.Math.Max(sent, Engine.SceneObjects().Where(go => go.name == "Skill3(Clone)").Max(go => go.GetComponent<PlayerSkill3_Old>().curSkill3 as int?) ?? sent);
            Harness.Wait(0.02f);
        }
        Assert.Equal(Prefabs.player.numberSkill3, sent);
        Assert.True(enemy.GetComponent<EnemySkeletonManager>().health < 60);
    }
}
