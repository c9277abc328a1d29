using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from a clean state through the start's own scenes and commands.</summary>
public static class Harness
{
    static Harness()
    {
        Scenes.Register();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
    }

    public static void Load(string scene)
    {
        Engine.ClearScene();
        Time.time = Time.fixedTime = 0;
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        Input.horizontal = 0;
        Engine.errors.Clear();
        Random.InitState(1);
        AudioSource.played.Clear();
        GamePlayManager.isNextGame = false;
        GamePlayManager.curPanelSelectMap = 0;
        SceneManager.Load(scene);
    }

    /// <summary>A first play from the menu into the given map.</summary>
    public static void StartMap(int index, System.Action beforeMap = null)
    {
        PlayerPrefs.DeleteAll();
        Load("MainMenu");
        if (index > 0) GamePlayManager.listMaps.listMaps[index].state = 1;
        Run("click MainMenu ClickPlayAdventure");
        Wait(1.1f);
        beforeMap?.Invoke();
        Run("click SelectMap ClickMap " + index);
        Wait(1.5f);
        Assert.Equal("GamePlay", SceneManager.current);
        Assert.Empty(Engine.errors);
    }

    public static void Wait(float seconds) => Program.Wait(seconds);

    public static string Run(string command) => Program.Run(command);

    public static GameObject Find(string name) => Engine.Find(name);

    public static T Find<T>(string name) => Engine.Find(name).GetComponent<T>();
}

public static class Spawner
{
    /// <summary>An enemy placed on the ground at x, as the pools place them.</summary>
    public static GameObject Spawn(GameObject prefab, float x) =>
        Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
}
