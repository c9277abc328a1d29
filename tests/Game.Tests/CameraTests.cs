/*
 * Drives the game through Harness to check camera behaviour: following the player inside inset
 * clamps, shakes started by a coroutine, by a key, by distance and by a trigger zone, background
 * texture scrolling, and slow motion returning to normal speed. Each test starts map 0 afresh,
 * then alternates Harness.Wait with asserts on Camera.main's transform or on Time settings.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
    /// <summary>
    /// An expression property, so it is read again on each access and reflects the main camera of
    /// the scene StartMap just loaded.
    /// </summary>
    static Transform Cam => Camera.main.transform;

    [Fact]
    public void CameraFollowsPlayerWithinInsetClamps()
    {
        Harness.StartMap(0);
        GamePlayManager.instance.isStartWave = true;
        // With bounds 0 to 40, the camera clamps come out as 9 and 31, so the camera stays 9 units
        // in from each side while the player keeps the full 0 to 40 range.
        CameraFollow.instance.SetXClamp(0, 40);
        Assert.Equal((9f, 31f), (CameraFollow.instance.clampXLeft, CameraFollow.instance.clampXRight));
        Assert.Equal((0f, 40f), (PlayerController.instance.clampXLeft, PlayerController.instance.clampXRight));
        Harness.Wait(0.1f);
        // At the start the camera rests on its left clamp of 9 instead of following the player
        // further left.
        Assert.Equal(9, Cam.position.x, 3);
        Harness.Run("axis 1");
        Harness.Wait(2f);
        Assert.Equal(PlayerController.instance.position.x, Cam.position.x, 3);
        // Eight more seconds of walking right carry the player to its bound of 40, while the
        // camera stops at 31.
        Harness.Wait(6f);
        Assert.Equal(31, Cam.position.x, 3);
        Assert.Equal(40, PlayerController.instance.position.x, 3);
    }

    [Fact]
    public void ShakesMoveTheCameraAndReturnIt()
    {
        Harness.StartMap(0);
        Harness.Wait(0.1f);
        Vector3 rest = Cam.position;
        CameraShake.instance.StartCoroutine(CameraShake.instance.Shake(0.3f));
        Harness.Wait(0.1f);
        Assert.NotEqual(rest, Cam.localPosition);
        Harness.Wait(0.3f);
        Assert.Equal(rest, Cam.localPosition);

        // The asserts above cover the coroutine shake; this part covers the shake started by the
        // LeftShift key command, which must settle back within 5 seconds.
        Harness.Run("key LeftShift");
        Harness.Wait(0.5f);
        float shaken = (Cam.position - rest).magnitude;
        Assert.True(shaken > 0.01f);
        Harness.Wait(5f);
        Assert.True((Cam.position - rest).magnitude < 1e-3f);
    }

    /// <summary>
    /// Vertical distance from a rest height of 3, used below as the measure of how much the camera
    /// shakes.
    /// </summary>
    static float Shaken => Mathf.Abs(Cam.position.y - 3);

    [Fact]
    public void ShakeByDistanceGrowsAsThePlayerComesNear()
    {
        Harness.StartMap(0);
        var quake = new GameObject("Quake").AddComponent<ShakeByDistance>();
        quake.Player = Harness.Find("Player");
        quake.transform.position = new Vector3(30, 0, 0);
        Harness.Wait(0.5f);
        // At x 30 the source is too far away to move the camera measurably; at x 3 it must move
        // it.
        Assert.True(Shaken < 1e-4f);
        quake.transform.position = new Vector3(3, 0, 0);
        Harness.Wait(0.5f);
        Assert.True(Shaken > 0.01f);
    }

    [Fact]
    public void ShakeOnTriggerFadesInWhileThePlayerIsInside()
    {
        Harness.StartMap(0);
        GamePlayManager.instance.isStartWave = true;
        GameObject zone = new GameObject("Zone");
        zone.AddComponent<Collider>().isTrigger = true;
        zone.transform.position = new Vector3(6, 0, 0);
        zone.AddComponent<ShakeOnTrigger>();
        Harness.Wait(0.5f);
        Assert.True(Shaken < 1e-4f);
        // Walks right for 0.7 s into the trigger at x 6, stands still, then walks on past it.
        // After leaving, 3.1 s of waiting must bring the shake back to zero, so the fade-out
        // finishes within that time.
        Harness.Run("axis 1");
        Harness.Wait(0.7f);
        Harness.Run("axis 0");
        Harness.Wait(1f);
        Assert.True(Shaken > 0.01f);
        Harness.Run("axis 1");
        Harness.Wait(1f);
        Harness.Run("axis 0");
        Harness.Wait(3.1f);
        Assert.True(Shaken < 1e-4f);
    }

    [Fact]
    public void BackgroundScrollsWithCameraAndWrapsPastOne()
    {
        Harness.StartMap(0);
        Material mat = Harness.Find<BGMovement>("Background").mar;
        float start = mat.mainTextureOffset.x;
        Harness.Run("axis 1");
        Harness.Wait(1f);
        Assert.True(mat.mainTextureOffset.x > start + 0.01f);
        // Setting the offset just under 1 checks that further scrolling wraps it back below 0.5
        // rather than letting it grow past 1.
        mat.mainTextureOffset = new Vector2(0.999f, 0);
        Harness.Wait(0.5f);
        Assert.True(mat.mainTextureOffset.x < 0.5f);
    }

    [Fact]
    public void SlowMotionComesBackToNormalSpeed()
    {
        Harness.StartMap(0);
        TimerManager.instance.SlowMotion();
        // The fixed step becomes 0.02 × 0.05 = 0.001, the normal step scaled by the same factor as
        // the time scale.
        Assert.Equal(0.05f, Time.timeScale);
        Assert.Equal(0.001f, Time.fixedDeltaTime, 5);
        Harness.Wait(1f);
        // After 1 s the scale is about halfway back, and after about 2.1 s it is fully restored to
        // 1 with a 0.02 fixed step.
        Assert.InRange(Time.timeScale, 0.4f, 0.6f);
        Harness.Wait(1.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }
}
