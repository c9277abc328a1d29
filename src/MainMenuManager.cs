/*
 * Drives the main menu. On Awake it writes first-play data if needed, loads the map list and
 * player data into GamePlayManager's static fields, and shows coin and level. It opens map
 * selection at once when returning from a game with isNextGame set. Button handlers play sounds
 * through a single AudioSource and open panels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public static MainMenuManager instance;

    [SerializeField]
    private GameObject selectMap;

    [SerializeField]
    private Player data;

    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Text txtLevel;

    [SerializeField]
    private Text txtCoin;

    [SerializeField]
    private Text txtGem;

    [SerializeField]
    private GameObject commingSoon;

    [SerializeField]
    private GameObject batClound;

    [SerializeField]
    private Transform posBatCloud;

    [SerializeField]
    private Animator compass_Animator;

    [SerializeField]
    private AudioSource audio;

    [SerializeField]
    private AudioClip audioPress;

    [SerializeField]
    private AudioClip audioFight;

    private void Awake()
    {
        // Set before Init so LoadingScene can reach this object to play sounds.
        instance = this;
        Init();
    }

    //Adventure game
    public void ClickPlayAdventure()
    {
        compass_Animator.Play("Clicked", 0, 0);
        StartCoroutine(PlayAdventure());
    }

    private IEnumerator PlayAdventure()
    {
        PlayAudioFight();
        // The map panel opens one second after the press; Init has set timeScale to 1, so the wait
        // runs.
        yield return new WaitForSeconds(1);
        selectMap.SetActive(true);
    }

    public void Setting()
    {
        PlayAudioButton();
    }

    //Init Data
    private void Init()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Gameplay may leave timeScale at 0, so it is reset here.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        // FirstPlay reads 0 until PlayerFirstPlay sets it to 1, so starting data is written only
        // once.
        if (PlayerPrefs.GetInt("FirstPlay") != 1)
        {
            PlayerProfile.PlayerFirstPlay(data);
        }
        // Must follow the first-play step, because GetDataPlayer reads the PlayerData JSON that
        // step saves.
        GamePlayManager.listMaps = PlayerProfile.GetMaps();
        GamePlayManager.playerData = PlayerProfile.GetDataPlayer();
        txtCoin.text = PlayerProfile.GetCoin().ToString();
        txtLevel.text = "LV. " + GamePlayManager.playerData.level;
        if (GamePlayManager.isNextGame)
        {
            selectMap.SetActive(true);
        }
    }

    public void CommingSoon()
    {
        // Turning the panel off and then on re-enables it even when it is already shown.
        commingSoon.SetActive(false);
        commingSoon.SetActive(true);
        PlayAudioButton();
    }

    //Audio play
    public void PlayAudioButton()
    {
        // Both sounds share one AudioSource, so setting a new clip stops whatever was playing.
        audio.clip = audioPress;
        audio.Play();
    }

    public void PlayAudioFight()
    {
        audio.clip = audioFight;
        audio.Play();
    }
}
