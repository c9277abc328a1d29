using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TapOnTitleLoadsMenuWithBarAndTip()
    {
        Harness.Load("Title");
        Harness.Run("tap 10 10");
        Harness.Wait(0.9f);
        Assert.Equal(0.5f, Harness.Find<UnityEngine.UI.Image>("LoadingBar").fillAmount);
        Assert.Contains(Harness.Find<UnityEngine.UI.Text>("Tip").text, ConstManager.TIPS);
        Harness.Wait(0.6f);
        Assert.Equal("MainMenu", SceneManager.current);
    }
}
