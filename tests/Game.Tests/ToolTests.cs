/*
 * Tests the object pool, the debug spawn and replay tools, SelfDestruct timing, the main menu
 * model drag, and the Test component's gizmo output. The pool test creates pools and reuses them.
 * The other tests send input commands through Harness and read back scene objects or captured
 * console output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ToolTests
{
    [Fact]
    public void PoolsAreMadeOnceAndReusedInTurn()
    {
        Harness.StartMap(0);
        PoolManager pool = PoolManager.instance;
        // Before any pool exists, reuse returns null.
        Assert.Null(pool.ReuseActive(Prefabs.hecarimPrefab));
        pool.CreatePool(Prefabs.hecarimPrefab, 2);
        // A second CreatePool for the same prefab adds nothing, so the pool keeps its first 2
        // children.
        pool.CreatePool(Prefabs.hecarimPrefab, 5);
        Assert.Equal(2, Harness.Find("Hecarim pool").transform.childCount);
        GameObject first = pool.ReuseActive(Prefabs.hecarimPrefab, new Vector3(5, 0, 0), Quaternion.identity);
        GameObject second = pool.ReuseNotActive(Prefabs.hecarimPrefab, new Vector3(6, 0, 0));
        Assert.NotSame(first, second);
        Assert.False(second.activeSelf);
        // In a pool of 2, the third request cycles back to the first object.
        Assert.Same(first, pool.ReuseActive(Prefabs.hecarimPrefab));

        pool.ReuseHitSlash(new Vector3(3, 0, 0));
        GameObject slash = Harness.Find("HitSlash(Clone)");
        // The hit slash appears 1.5 above the given point, and 0.52 s later it is inactive.
        Assert.Equal(new Vector3(3, 1.5f, 0), slash.transform.position);
        Harness.Wait(0.52f);
        Assert.False(slash.activeSelf);
    }

    [Fact]
    public void ToolManagerSpawnsChosenEnemyAndReplays()
    {
        Harness.StartMap(0);
        for (int i = 0; i < 20; i++) Harness.Run("click Tools InitEnemy 0");
        // Only root-level copies are counted, so any pool children under a parent are left out.
        var spawned = Engine.SceneObjects().Where(go => go.name == "Enemy1(Clone)" && go.transform.parent == null).ToList();
        Assert.Equal(20, spawned.Count);
        Assert.All(spawned, e => Assert.InRange(e.transform.position.x, -10, 9.5f));
        Harness.Run("click Tools Replay");
        Assert.Equal("GamePlay", SceneManager.current);
        Assert.DoesNotContain(Engine.SceneObjects(), go => go.name == "Enemy1(Clone)" && go.transform.parent == null);
    }

    [Fact]
    public void SelfDestructRemovesItsObjectAfterItsTimeAndNotAtZero()
    {
        Harness.Load("Title");
        GameObject timed = new GameObject("Timed"), kept = new GameObject("Kept");
        timed.AddComponent<SelfDestruct>().selfdestruct_in = 1;
        // A time of 0 must never destroy the object, while a time of 1 removes its object between
        // 0.9 s and 1.1 s.
        kept.AddComponent<SelfDestruct>().selfdestruct_in = 0;
        Harness.Wait(0.9f);
        Assert.NotNull(Harness.Find("Timed"));
        Harness.Wait(0.2f);
        Assert.Null(Harness.Find("Timed"));
        Assert.NotNull(Harness.Find("Kept"));
    }

    [Fact]
    public void MenuModelTurnsOnlyWithADragThatBeganOnIt()
    {
        PlayerPrefs.DeleteAll();
        Harness.Load("MainMenu");
        Transform model = Harness.Find("PlayerModel").transform;
        // This drag starts at (5,5) and does not start on the model, so the rotation stays at 0.
        foreach (string command in new[] { "down 5 5", "drag 25 5", "up 25 5" }) Harness.Run(command);
        Assert.Equal(0, model.eulerAngles.y, 3);

        foreach (string command in new[] { "down 0 0", "drag 10 0", "drag 20 0", "up 20 0", "drag 60 0" }) Harness.Run(command);
        // The 20 pixel drag from (0,0) turns the model to 350, which is -10 wrapped into 0 to 360.
        // The drag after "up" changes nothing.
        Assert.Equal(350, model.eulerAngles.y, 3);
        Assert.Contains("PlayerModel (0.0, -1.0) turned 350 Idle", Harness.Run("screen"));
    }

    [Fact]
    public void TestGizmoMarksCameraCorner()
    {
        Harness.Load("Title");
        Test test = Camera.main.gameObject.AddComponent<Test>();
        var log = new System.IO.StringWriter();
        System.IO.TextWriter error = System.Console.Error;
        // Console.Error is redirected to a StringWriter for the gizmo call and restored before the
        // asserts. If it were not restored, a failed assert would leave the error stream
        // redirected.
        System.Console.SetError(log);
        Engine.SendMessage(test.gameObject, "OnDrawGizmosSelected");
        System.Console.SetError(error);
        Assert.Empty(Engine.errors);
        // The gizmo must print the world point of the viewport's top right corner at the near clip
        // plane.
        Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane)).ToString(), log.ToString().Trim());
    }
}
