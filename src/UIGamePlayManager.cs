/*
 * Runs the in-game HUD. Update adds scaled frame time to curTime and shows it as mm:ss, and coin
 * pop-ups come from a pool of ten made in Start, each lifted and then hidden by its own coroutine.
 * Mission lines match a MissionInGame id against the serialized missions table, and EndGame or
 * FailedGame opens its panel and one frame later copies the coin and soul totals from
 * GamePlayManager onto it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game UI: play time, floating coin texts, combo counter, go-on arrow, and the end and failed
/// panels with their mission lines and rewards.
/// </summary>
public class UIGamePlayManager : MonoBehaviour
{
    public static UIGamePlayManager instance;

    public GameObject wingWin;

    /// <summary>
    /// Seconds since the map started, on scaled time, so it stops when the end panel freezes time.
    /// </summary>
    public float curTime;

    [SerializeField] private Text txtTime;

    [Header("Floating Text")]
    [SerializeField] private Transform canvas;
    [SerializeField] private GameObject floatingText;
    /// <summary>
    /// With these defaults a pop-up rises 1 unit per second for 0.8 s, about 0.8 units, before it
    /// is hidden.
    /// </summary>
    [SerializeField] private float speedFloating = 1f;
    [SerializeField] private float timeFloating = 0.8f;

    [Header("Combo")]
    [SerializeField] private GameObject comboAttack;
    [SerializeField] private Text txtCombo;

    [SerializeField] private GameObject arrow;

    [Header("Missions")]
    [SerializeField] private Mission[] missions;

    [Header("End Game")]
    [SerializeField] private GameObject endGamePanel;
    [SerializeField] private Text[] txtMissionsEnd;
    [SerializeField] private GameObject[] doneMarks;
    [SerializeField] private Text txtCoinEnd;
    [SerializeField] private Text txtSoulEnd;

    [Header("Failed Game")]
    [SerializeField] private GameObject failedGamePanel;
    [SerializeField] private Text[] txtMissionsFailed;
    [SerializeField] private GameObject[] failedMarks;
    [SerializeField] private Text txtCoinFailed;
    [SerializeField] private Text txtSoulFailed;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Ten floating texts are made up front under the canvas, and FloatingPopCoin takes them
        // from this pool.
        PoolManager.instance.CreatePoolUI(floatingText, 10, canvas);
    }

    private void Update()
    {
        curTime += Time.deltaTime;
        int seconds = (int)curTime;
        // Truncated to whole seconds: 125.7 shows as 02:05, and from 100 minutes on the minute
        // field simply grows to three digits.
        txtTime.text = (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    #region Floating Coin
    public void FloatingPopCoin(Vector3 pos, string text)
    {
        GameObject pop = PoolManager.instance.ReuseActive(floatingText, pos, Quaternion.identity);
        pop.GetComponent<Text>().text = text;
        StartCoroutine(Floating(pop.transform));
    }

    private IEnumerator Floating(Transform pop)
    {
        float time = 0;
        while (time < timeFloating)
        {
            // Both the climb and the timer use scaled time, so while timeScale is 0 the pop-up
            // stays put and is not hidden.
            pop.position += Vector3.up * speedFloating * Time.deltaTime;
            time += Time.deltaTime;
            yield return null;
        }
        // Hidden, not destroyed, so the object stays in the pool for ReuseActive.
        pop.gameObject.SetActive(false);
    }
    #endregion

    #region Combo
    public void ShowComboAttackText(bool isShow)
    {
        comboAttack.SetActive(isShow);
    }

    public void UpdateComboAttack(int combo)
    {
        txtCombo.text = combo + " HIT";
    }
    #endregion

    /// <summary>
    /// Shown while the player may walk on to the next wave, hidden while a wave runs.
    /// </summary>
    public void ActiveArrow()
    {
        // Toggles rather than sets, so each call flips the arrow, and two calls in a row leave it
        // as it was.
        arrow.SetActive(!arrow.activeSelf);
    }

    #region Missions
    public void UpdateEachMission(MissionInGame mission, bool isDone, int slot)
    {
        // slot indexes both txtMissionsEnd and doneMarks, so the two arrays must line up; a slot
        // past either throws.
        txtMissionsEnd[slot].text = GetMissionText(mission);
        doneMarks[slot].SetActive(isDone);
    }

    public void UpdateEachMissionFailed(MissionInGame mission, int slot)
    {
        txtMissionsFailed[slot].text = GetMissionText(mission);
        failedMarks[slot].SetActive(true);
    }

    /// <summary>
    /// Linear search by id; the line is name1, the mission's value, then name2, so "Kill ", 20 and
    /// " enemies" give "Kill 20 enemies". An id missing from missions gives an empty line.
    /// </summary>
    private string GetMissionText(MissionInGame mission)
    {
        for (int i = 0; i < missions.Length; i++)
        {
            if (missions[i].id == mission.id)
            {
                return missions[i].name1 + mission.value + missions[i].name2;
            }
        }
        return string.Empty;
    }
    #endregion

    #region End Game
    public void EndGame()
    {
        endGamePanel.SetActive(true);
        StartCoroutine(ShowReward(txtCoinEnd, txtSoulEnd));
    }

    public void FailedGame()
    {
        failedGamePanel.SetActive(true);
        StartCoroutine(ShowReward(txtCoinFailed, txtSoulFailed));
    }

    /// <summary>
    /// Waits one frame, so the star bonus that is added after the panel opens is shown too.
    /// </summary>
    private IEnumerator ShowReward(Text txtCoin, Text txtSoul)
    {
        yield return null;
        txtCoin.text = GamePlayManager.instance.totalCoinReward.ToString();
        txtSoul.text = GamePlayManager.instance.totalSoulReward.ToString();
    }
    #endregion
}
