/*
 * Exercises the title, main menu and map-selection scenes through tap and click commands. The
 * tests cover the loading bar and tip, first-play profile values, a saved coin value shown in the
 * menu, page arrows and which map can start. Each test loads a scene first, and most clear
 * PlayerPrefs before that.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TapOnTitleLoadsMenuWithBarAndTip()
    {
        Harness.Load("Title");
        Harness.Run("tap 10 10");
        Harness.Wait(0.9f);
        // At 0.9 s the loading bar is half full and the tip is one of ConstManager.TIPS; the menu
        // has loaded by 1.5 s.
        Assert.Equal(0.5f, Harness.Find<Image>("LoadingBar").fillAmount);
        Assert.Contains(Harness.Find<Text>("Tip").text, ConstManager.TIPS);
        Harness.Wait(0.6f);
        Assert.Equal("MainMenu", SceneManager.current);
    }

    [Fact]
    public void FirstPlayWritesProfileThatTheMenuShows()
    {
        PlayerPrefs.DeleteAll();
        Harness.Load("MainMenu");
        // A first menu load writes FirstPlay as 1, shows zero coins and level 1, and opens map 0.
        Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
        Assert.Equal("0", Harness.Find<Text>("Coin").text);
        Assert.Equal("LV. 1", Harness.Find<Text>("Level").text);
        Assert.Equal(1, GamePlayManager.listMaps.listMaps[0].state);

        Harness.Run("click MainMenu Setting");
        Harness.Run("click MainMenu CommingSoon");
        Assert.NotNull(Harness.Find("ComingSoon"));
        // Each of the two clicks plays "press" exactly once, and nothing else is played.
        Assert.Equal(new[] { "press", "press" }, AudioSource.played);

        Harness.Run("click MainMenu ClickPlayAdventure");
        // The map choice appears only after a delay, not straight after the click.
        Assert.Null(Harness.Find("SelectMap"));
        Harness.Wait(1f);
        Assert.NotNull(Harness.Find("SelectMap"));
    }

    [Fact]
    public void MenuKeepsSavedProgressAndOpensMapChoiceForNextGame()
    {
        PlayerPrefs.DeleteAll();
        Harness.Load("MainMenu");
        // The coin value is stored through Hash.En under this key, and the menu must show it as
        // 123. With isNextGame set, the menu opens SelectMap straight away.
        PlayerPrefs.SetInt("system32", Hash.En(123));
        GamePlayManager.isNextGame = true;
        SceneManager.Load("MainMenu");
        Assert.Equal("123", Harness.Find<Text>("Coin").text);
        Assert.NotNull(Harness.Find("SelectMap"));
    }

    [Fact]
    public void MapChoicePagesAndStartsOnlyAnOpenMap()
    {
        PlayerPrefs.DeleteAll();
        Harness.Load("MainMenu");
        Harness.Run("click MainMenu ClickPlayAdventure");
        Harness.Wait(1.1f);
        // On the first page the back arrow is hidden, and on the last page the next arrow is
        // hidden.
        Assert.Null(Harness.Find("ArrowBack"));

        Harness.Run("click SelectMap ClickNext");
        Assert.Null(Harness.Find("Page1"));
        Assert.NotNull(Harness.Find("Page2"));
        Assert.Null(Harness.Find("ArrowNext"));
        Harness.Run("click SelectMap ClickBack");
        Assert.NotNull(Harness.Find("Page1"));
        Assert.Null(Harness.Find("ArrowBack"));

        // Map 1 is locked on a fresh profile, so clicking it leaves the game in MainMenu.
        Harness.Run("click SelectMap ClickMap 1");
        Harness.Wait(2f);
        Assert.Equal("MainMenu", SceneManager.current);

        Harness.Run("click SelectMap ClickMap 0");
        Harness.Wait(2f);
        Assert.Equal("GamePlay", SceneManager.current);
        Assert.Equal(0, GamePlayManager.curIndexMap);
        // Choosing map 0 sets curIndexMap to 0 and curMap to the first map prefab.
        Assert.Same(Prefabs.maps[0], GamePlayManager.curMap);
    }

    [Fact]
    public void MiddlePageOfThreeShowsBothArrows()
    {
        Harness.Load("MainMenu");
        Transform canvas = Harness.Find("Canvas").transform;
        // A third, inactive page is put into SelectMapPanel's listPanel through Set, so there is a
        // middle page to test.
        Transform selectMap = Enumerable.Range(0, canvas.childCount).Select(canvas.GetChild).First(t => t.name == "SelectMap");
        GameObject[] pages = { selectMap.GetChild(0).gameObject, selectMap.GetChild(1).gameObject, Build.Obj("Page3", selectMap, ui: true, active: false) };
        selectMap.GetComponent<SelectMapPanel>().Set("listPanel", pages);
        Harness.Run("click MainMenu ClickPlayAdventure");
        Harness.Wait(1.1f);

        // On the middle page both arrows show, and going back from page 3 returns to page 2.
        Harness.Run("click SelectMap ClickNext");
        Assert.NotNull(Harness.Find("ArrowBack"));
        Harness.Run("click SelectMap ClickNext");
        Harness.Run("click SelectMap ClickBack");
        Assert.NotNull(Harness.Find("Page2"));
        Assert.NotNull(Harness.Find("ArrowNext"));
    }
}
