/*
 * Shows a loading panel with a random tip, fills its bar in timed steps, then loads a scene
 * asynchronously. The three return methods all go back to the main menu and differ only in the
 * GamePlayManager.isNextGame flag they set, which decides whether the menu opens map selection at
 * once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    public GameObject loadingScene;
    public Image progressBar;

    [SerializeField]
    private Text tip;

    public void LoadScene()
    {
        MainMenuManager.instance.PlayAudioFight();
        StartCoroutine(LoadAsynchronously("GamePlay"));
    }

    private IEnumerator LoadAsynchronously(string name)
    {
        // Gameplay ends with timeScale 0 and WaitForSeconds uses scaled time, so time is restored
        // first or the waits below would never end.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        loadingScene.SetActive(true);
        int ran = Random.Range(0, ConstManager.TIPS.Length);

        tip.text = ConstManager.TIPS[ran];
        // The bar's first 0.9 comes from fixed steps over 1.3 seconds, not from real load
        // progress.
        yield return new WaitForSeconds(0.5f);
        progressBar.fillAmount = 0.2f;
        yield return new WaitForSeconds(0.3f);
        progressBar.fillAmount = 0.5f;
        yield return new WaitForSeconds(0.5f);

        progressBar.fillAmount = 0.9f;
        AsyncOperation operation = SceneManager.LoadSceneAsync(name);
        while (!operation.isDone)
        {
            // AsyncOperation.progress stops at 0.9 until the scene activates, so dividing by 0.9
            // maps it to 0..1; only values of 0.9 or more are shown, so the bar never drops below
            // its last step.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            if (progress >= 0.9f)
            {
                progressBar.fillAmount = progress;
            }
            yield return null;
        }
    }

    public void LoadNextGame()
    {
        GamePlayManager.isNextGame = true;
        StartCoroutine(LoadAsynchronously("MainMenu"));
    }

    public void LoadReplayGame()
    {
        GamePlayManager.isNextGame = true;
        StartCoroutine(LoadAsynchronously("MainMenu"));
    }

    public void LoadMainMenu()
    {
        GamePlayManager.isNextGame = false;
        StartCoroutine(LoadAsynchronously("MainMenu"));
    }
}
