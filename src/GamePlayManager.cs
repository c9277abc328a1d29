/*
 * Runs one map in the gameplay scene. It builds enemy pools from the map's wave data, starts each
 * wave once the player walks far enough right, and spawns enemies over time through coroutines. A
 * wave ends when every counted enemy is dead. Enemy deaths feed coin, soul, item-drop and
 * experience totals, and dash, skill and combo counters are kept for the map's three missions.
 * After the last wave it scores the missions into stars, pays rewards into PlayerPrefs and opens
 * the next map; a failed run still pays rewards but saves no stars or map state. The static fields
 * must be filled before this scene starts: MainMenuManager sets listMaps and playerData, and
 * OnEnable reads curMap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; EnemyDeath itself goes through it to add souls.
    /// </summary>
    public static GamePlayManager instance;

    /// <summary>
    /// Index into listMaps.listMaps of the map being played; UpdateMap marks it done and opens the
    /// one after it.
    /// </summary>
    public static int curIndexMap;
    public static int curPanelSelectMap;
    public static GameObject curMap;
    public static ListMap listMaps;
    public static PlayerData playerData;
    /// <summary>
    /// Set by LoadingScene before returning to the menu; true makes MainMenuManager open map
    /// selection straight away.
    /// </summary>
    public static bool isNextGame;
    private PoolManager pool;
    /// <summary>
    /// The Wave at curWaveIndex in the map's WaveManager; its minPosCam and maxPosCam bound both
    /// the camera and the enemy spawn x.
    /// </summary>
    private Wave curWave;

    private CameraFollow cam;

    private PlayerController playerController;
    private PlayerManager playerManager;

    private WaveManager wave;
    private MapDetail map;

    private UIGamePlayManager uiManager;
    private Animator wing_Animator;

    public Transform leftBorderCam;
    public Transform rightBorderCam;

    [SerializeField]
    private GameObject[] coinPref;

    [SerializeField]
    private GameObject soulPref;

    /// <summary>
    /// Item pickups indexed by ItemDrop.id.
    /// </summary>
    [SerializeField]
    private GameObject[] itemPref;

    //Stat Game
    private int curWaveIndex;

    /// <summary>
    /// False from SetStateNewWave until Update sees the player pass the trigger point, then true
    /// while the wave runs.
    /// </summary>
    public bool isStartWave;
    /// <summary>
    /// Sum of countEnemy over the current wave's mini waves; the wave can end only once
    /// totalKillEnemyWave reaches it.
    /// </summary>
    public int totalEnemyWave;
    public int totalKillEnemyWave;
    public int totalKillWave;
    /// <summary>
    /// Highest combo reached on this map, checked by combo missions.
    /// </summary>
    public int maxCombo;

    public int countDash;
    public int countSkill;

    /// <summary>
    /// Sum of every soul reward plus AddExp amounts; handed to PlayerManager at map end.
    /// </summary>
    public int totalExpRewaded;
    public int totalCoinReward;
    public int totalSoulReward;

    //Combo Attack
    private int curCombo;

    /// <summary>
    /// Longest gap in seconds between hits that keeps a combo going, read from playerManager.data
    /// in Init.
    /// </summary>
    private float timeComboAttack;
    /// <summary>
    /// Time.time of the last counted hit.
    /// </summary>
    private float timePeding;
    private bool isCheckTimeCombo;

    //Item Drop
    private float[] dropRateItems = new float[5];

    /// <summary>
    /// Sum of all itemDrops dropRate values; dropRateItems, with five entries, holds the running
    /// sums filled in Init.
    /// </summary>
    private float totalDropRate;

    private int totalWave;

    private List<GameObject> listCurEnemies;

    /// <summary>
    /// Enemies spawned and not yet counted dead: raised per spawn in CountDownInitEnemy and lowered
    /// per kill in IncToTalKillWave.
    /// </summary>
    public float countCurEnemies;

    /// <summary>
    /// Missions met at map end, from 0 to 3; set by CheckMissions and read by CheckStar and
    /// UpdateMap.
    /// </summary>
    private int countStar;

    private void Awake()
    {
        //Set fixed time step
        Time.fixedDeltaTime = 0.02f;
        // Assigned in Awake so the instance exists before any Start runs, including this object's
        // own Init.
        instance = this;
    }

    private void OnEnable()
    {
        // curMap must already be set when this object is enabled, because Init and InitPoolEnemies
        // read wave and map.
        wave = curMap.GetComponent<WaveManager>();
        map = curMap.GetComponent<MapDetail>();
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        // A wave starts once the player's x passes the wave's left bound plus half the camera
        // distance. Example: minPosCam 20 and distanceCam 16 start it once x exceeds 28.
        if (!isStartWave && playerController.position.x > curWave.minPosCam + cam.distanceCam / 2)
        {
            StartNewWave();
            cam.SetXClamp(curWave.minPosCam, curWave.maxPosCam);
        }

        // Hides the combo text when no hit has come within timeComboAttack seconds; IncCombo
        // resets the count itself on the next hit.
        if (isCheckTimeCombo && Time.time - timePeding >= timeComboAttack)
        {
            isCheckTimeCombo = false;
            uiManager.ShowComboAttackText(false);
        }
    }

    //Handle Drop Item
    public void EnemyDeath(Vector3 pos, int coinReward, int soulReward)
    {
        CheckDropItem(pos);

        // Splits the reward into groups of 10, 5 and 1, spawning one pickup per group. Example: 27
        // gives 2 large, leaving 7, which gives 1 medium and 2 small, so five pickups instead of
        // 27.
        int countLargeCoin = coinReward / 10;
        coinReward -= countLargeCoin * 10;
        int countMediumCoin = coinReward / 5;
        int countSmallCoin = coinReward - countMediumCoin * 5;

        for (int i = 0; i < countSmallCoin; i++)
        {
            // Coins spawn at the enemy's x but at a fixed y of 2, while the soul spawns at the
            // exact death position.
            pool.ReuseActive(coinPref[0], new Vector2(pos.x, 2), Quaternion.identity);
        }
        for (int i = 0; i < countMediumCoin; i++)
        {
            pool.ReuseActive(coinPref[1], new Vector2(pos.x, 2), Quaternion.identity);
        }
        for (int i = 0; i < countLargeCoin; i++)
        {
            pool.ReuseActive(coinPref[2], new Vector2(pos.x, 2), Quaternion.identity);
        }

        pool.ReuseActive(soulPref, pos, Quaternion.identity);
        // The soul amount goes straight into the totals, experience included; coinReward is only
        // turned into pickups here and is not added to totalCoinReward.
        instance.AddTotalSoulReward(soulReward);
    }

    public void AddCoin(int amount)
    {
        // The coin total is kept under key "system32" through Hash, so it is decoded, increased
        // and encoded again; PlayerProfile.GetCoin reads the same key.
        int coin = Hash.De(PlayerPrefs.GetInt("system32"));
        coin += amount;
        PlayerPrefs.SetInt("system32", Hash.En(coin));
    }

    public void AddSoul(int amount)
    {
        // Same scheme for souls under key "window98", which PlayerProfile.PlayerFirstPlay sets to
        // an encoded zero.
        int soul = Hash.De(PlayerPrefs.GetInt("window98"));
        soul += amount;
        PlayerPrefs.SetInt("window98", Hash.En(soul));
    }

    public void AddExp(int amount)
    {
        totalExpRewaded += amount;
    }

    #region Wave Handle

    private void SetStateNewWave()
    {
        isStartWave = false;
        // Init sets curWaveIndex to -1, so the first call lands on wave 0.
        curWaveIndex++;
        curWave = wave.listWave[curWaveIndex];
        // Lifts the player's right-side limit to 1000 so the player can walk on towards the next
        // wave's trigger point.
        playerController.clampXRight = 1000;
        totalKillWave = 0;

        totalEnemyWave = 0;
        totalKillEnemyWave = 0;
        for (int i = 0; i < curWave.miniWaves.Count; i++)
        {
            totalEnemyWave += curWave.miniWaves[i].countEnemy;
        }
    }

    private void StartNewWave()
    {
        isStartWave = true;
        UIProgressWave.instance.UpdateUITarget(curWaveIndex);
        uiManager.ActiveArrow();
        // Each mini wave gets its own coroutine, so mini waves run side by side, each after its
        // own timeDelaySpawn.
        CountDownAllMiniWave();
    }

    private void EndWave()
    {
        // Another wave follows only if this is not the last index; finishing the last wave ends
        // the map.
        if (curWaveIndex < totalWave - 1)
        {
            SetStateNewWave();
            uiManager.ActiveArrow();
            // The camera's right limit is lifted too so it follows the player; Update clamps it
            // again once the next wave starts.
            cam.clampXRight = 1000;
        }
        else
        {
            StartCoroutine(EndMap());
        }
    }

    public void IncToTalKillWave(bool isInit)
    {
        // Every kill lowers countCurEnemies, but only kills with isInit false count toward
        // totalKillEnemyWave.
        totalKillWave++;
        countCurEnemies--;
        if (!isInit)
        {
            totalKillEnemyWave++;
        }

        // Both conditions must hold: all counted enemies are dead and no spawned enemy remains.
        // Example: a wave of 10 ends on the 10th counted kill only if countCurEnemies is then 0.
        if (totalKillEnemyWave == totalEnemyWave && countCurEnemies == 0)
        {
            EndWave();
        }
    }

    private void StartNewMiniWave(MiniWave miniWave)
    {
        StartCoroutine(CountDownInitEnemy(miniWave));
    }

    private void CountDownAllMiniWave()
    {
        for (int i = 0; i < curWave.miniWaves.Count; i++)
        {
            StartCoroutine(CountDownMiniWave(curWave.miniWaves[i]));
        }
    }

    private IEnumerator CountDownMiniWave(MiniWave miniWave)
    {
        yield return new WaitForSeconds(miniWave.timeDelaySpawn);
        StartNewMiniWave(miniWave);
    }

    private IEnumerator CountDownInitEnemy(MiniWave miniWave)
    {
        // Spawns countEnemy enemies one at a time, timeRateSpawn seconds apart, at a random x
        // inside the current wave's bounds and y 0.
        int i = 1;
        while (i <= miniWave.countEnemy)
        {
            Vector3 posEnemy = new Vector2(Random.Range(curWave.minPosCam, curWave.maxPosCam), 0);
            // Taken from the pool inactive, so the mini wave's scale values and isBorn are already
            // in place when SetActive(true) runs.
            GameObject ene = pool.ReuseNotActive(map.listEnemies[miniWave.idEnemy], posEnemy);
            Entity entity = ene.GetComponent<Entity>();
            entity.scaleArmor = miniWave.scaleArmor;
            entity.scaleDamage = miniWave.scaleDamage;
            entity.scaleHP = miniWave.scaleHP;
            entity.scaleSpeed = miniWave.scaleSpeed;
            entity.scaleCoin = miniWave.scaleCoin;
            entity.scaleSoul = miniWave.scaleSoul;
            entity.isBorn = false;
            ene.SetActive(true);
            i++;
            countCurEnemies++;
            yield return new WaitForSeconds(miniWave.timeRateSpawn);
        }
        yield return null;
    }

    #endregion Wave Handle

    //Drop item
    public void CheckDropItem(Vector3 dropPos)
    {
        // Random.Range with int arguments excludes the upper bound, so this is a whole number from
        // 1 to 100 compared against the map's dropRateItem as a percent chance.
        float ran = Random.Range(1, 101);

        if (ran <= map.dropRateItem)
        {
            // The second roll picks the item by weight: float Random.Range includes both ends, and
            // the loop takes the first running sum that ran does not exceed. Example: sums 10, 40,
            // 100 and ran 35 skip item 0 and land on item 1.
            ran = Random.Range(1, totalDropRate + 1);
            float start = 0;
            for (int i = 0; i < map.itemDrops.Count; i++)
            {
                if (ran >= start && ran <= dropRateItems[i])
                {
                    // itemPref is indexed by the drop's id, not by its place in itemDrops.
                    Instantiate(itemPref[map.itemDrops[i].id], dropPos, Quaternion.identity);
                    break;
                }
                start = dropRateItems[i];
            }
        }
    }

    private IEnumerator EndMap()
    {
        // WaitForSeconds runs on scaled time, so the two seconds stretch under slow motion; time
        // is then frozen for the end panel.
        TimerManager.instance.SlowMotion();
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;

        SoundManager.instance.PlayBGWin();
        // The order matters: CheckMissions sets countStar and adds the star coin bonus, which
        // CheckStar, UpdateReward and UpdateMap then read.
        ShowEndGamePanel();
        CheckMissions();
        CheckStar();
        UpdateReward();
        CheckUpgradeLevel();
        UpdateMap();
    }

    private void CheckMissions()
    {
        countStar = 0;
        // Met missions fill result slots from 0 upward and failed ones fill them from 2 downward.
        // Example: met, failed, met puts them in slots 0, 2 and 1 and leaves countStar at 2.
        int failedSlot = 2;
        for (int i = 0; i < 3; i++)
        {
            // Only the first three entries of listMissionInGame are read; an id outside 0 to 5
            // fills no slot and earns nothing.
            MissionInGame mission = map.listMissionInGame[i];
            switch (mission.id)
            {
                //Mech Mission group
                case 0:
                    if (CheckHPMoreThan(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else
                    {
                        uiManager.UpdateEachMission(mission, false, failedSlot);
                        failedSlot--;
                    }
                    break;

                //Win Mission
                case 1:
                    if (CheckCompleteLevel())
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else
                    {
                        uiManager.UpdateEachMission(mission, false, failedSlot);
                        failedSlot--;
                    }
                    break;

                //Combo Attack
                case 2:
                    if (CheckReachCombo(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else
                    {
                        uiManager.UpdateEachMission(mission, false, failedSlot);
                        failedSlot--;
                    }
                    break;

                //Dash Mission
                case 3:
                    if (CheckCountDash(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else
                    {
                        uiManager.UpdateEachMission(mission, false, failedSlot);
                        failedSlot--;
                    }
                    break;

                //Skill Mission
                case 4:
                    if (CheckCountSkill(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else
                    {
                        uiManager.UpdateEachMission(mission, false, failedSlot);
                        failedSlot--;
                    }
                    break;

                //Time mission
                case 5:
                    if (CheckTimeComplete(mission.value))
                    {
                        uiManager.UpdateEachMission(mission, true, countStar);
                        countStar++;
                    }
                    else
                    {
                        uiManager.UpdateEachMission(mission, false, failedSlot);
                        failedSlot--;
                    }
                    break;
                default:
                    break;
            }
        }
        // Indexed by countStar - 1; a map where no mission is met earns no star reward.
        if (countStar > 0)
        {
            totalCoinReward += map.coinRewardStar[countStar - 1];
        }
    }

    private void UpdateReward()
    {
        // Pays the run's coin and soul totals into saved PlayerPrefs; called on both win and
        // failure.
        AddCoin(totalCoinReward);
        AddSoul(totalSoulReward);
    }

    private void UpdateMap()
    {
        // State 3 marks the map done; the next map is moved from state 2 to 1 only if it is still
        // in state 2, so a map already opened is left as it is. The last map has no next map.
        listMaps.listMaps[curIndexMap].state = 3;
        listMaps.listMaps[curIndexMap].star = countStar;

        if (curIndexMap + 1 < listMaps.listMaps.Count && listMaps.listMaps[curIndexMap + 1].state == 2)
        {
            listMaps.listMaps[curIndexMap + 1].state = 1;
        }

        PlayerProfile.SaveMaps(listMaps);
    }

    public void CheckStar()
    {
        // Zero stars matches no case, so no wing animation plays.
        switch (countStar)
        {
            case 1:
                wing_Animator.Play("Intro1", 0, 0);
                break;

            case 2:
                wing_Animator.Play("Intro2", 0, 0);
                break;

            case 3:
                wing_Animator.Play("Intro3", 0, 0);
                break;
        }
    }

    private void CheckUpgradeLevel()
    {
        // Hands the whole experience total to PlayerManager once per map end.
        playerManager.CheckUpgradeLevel(totalExpRewaded);
    }

    private void ShowEndGamePanel()
    {
        uiManager.EndGame();
    }

    //Combo Attack
    public void IncCombo()
    {
        // Hides and then shows the combo text on every hit, then decides whether this hit
        // continues or restarts the count.
        uiManager.ShowComboAttackText(false);
        uiManager.ShowComboAttackText(true);
        // A gap longer than timeComboAttack starts a new combo. Example: with a 2 s limit, hits at
        // 1, 2.5 and 5 s give combos 1, 2 and then 1 again, since 2.5 s passed.
        if (Time.time - timePeding > timeComboAttack)
        {
            curCombo = 0;
        }
        curCombo++;
        if (curCombo > maxCombo)
        {
            maxCombo = curCombo;
        }
        isCheckTimeCombo = true;
        timePeding = Time.time;
        uiManager.UpdateComboAttack(curCombo);
    }

    public void IncDash()
    {
        countDash++;
    }

    public void IncSkill()
    {
        countSkill++;
    }

    public void AddTotalCoinReward(int amount)
    {
        totalCoinReward += amount;
    }

    public void AddTotalSoulReward(int amount)
    {
        totalSoulReward += amount;
        // Souls also count as experience, one for one.
        totalExpRewaded += amount;
    }

    private bool CheckHPMoreThan(int value)
    {
        return playerManager.CheckHPMoreThan(value);
    }

    private bool CheckCompleteLevel()
    {
        // Reaching the map end counts as completing it, so this mission is always met when scored.
        return true;
    }

    private bool CheckReachCombo(int value)
    {
        return maxCombo >= value;
    }

    private bool CheckCountDash(int value)
    {
        return countDash >= value;
    }

    private bool CheckCountSkill(int value)
    {
        return countSkill >= value;
    }

    private bool CheckTimeComplete(int value)
    {
        // Met when the UI's curTime is at most the mission value.
        return uiManager.curTime <= value;
    }

    /// <summary>
    /// Public coroutine for a lost run; rewards gathered so far are still paid, but no stars or map
    /// progress are saved.
    /// </summary>
    public IEnumerator FailedGame()
    {
        SoundManager.instance.PlayBGLose();
        TimerManager.instance.SlowMotion();
        // Three seconds of scaled time under slow motion pass before the game is frozen.
        yield return new WaitForSeconds(3);
        UpdateReward();
        ShowFailedGamePanel();
        ShowMissions();
        Time.timeScale = 0;
    }

    //Show missions
    private void ShowMissions()
    {
        // Every mission id from 0 to 5 gets the same failed display in slot i; the switch only
        // skips other ids.
        for (int i = 0; i < 3; i++)
        {
            MissionInGame mission = map.listMissionInGame[i];
            switch (mission.id)
            {
                //Mech Mission group
                case 0:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;

                //Win Mission
                case 1:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;

                //Combo Attack
                case 2:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;

                //Dash Mission
                case 3:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;

                //Skill Mission
                case 4:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;

                //Time mission
                case 5:
                    uiManager.UpdateEachMissionFailed(mission, i);
                    break;
                default:
                    break;
            }
        }
    }

    private void ShowFailedGamePanel()
    {
        uiManager.FailedGame();
    }

    #region Init Game

    private void Init()
    {
        // Runs from Start, relying on the other managers' Awake having set their instances.
        SoundManager.instance.PlayBGMusic();
        //Init data
        pool = PoolManager.instance;
        cam = CameraFollow.instance;
        playerController = PlayerController.instance;
        playerManager = PlayerManager.instance;
        uiManager = UIGamePlayManager.instance;
        // Needs pool set above and the map and wave components from OnEnable.
        InitPoolEnemies();
        wing_Animator = uiManager.wingWin.GetComponent<Animator>();

        //Create Wave
        curWaveIndex = -1;
        totalWave = wave.listWave.Count;
        UIProgressWave.instance.UpdateTotalWave(totalWave);
        timeComboAttack = playerManager.data.timeMissionCombo;
        SetStateNewWave();
        // Before the first wave starts, the camera's right limit sits half a camera width short of
        // that wave's maxPosCam.
        cam.clampXRight = curWave.maxPosCam - cam.distanceCam / 2;

        //Init Drop Item
        for (int i = 0; i < map.itemDrops.Count; i++)
        {
            // Builds the running sums CheckDropItem searches. Example: rates 10, 30 and 60 give
            // 10, 40, 100 and a totalDropRate of 100.
            totalDropRate += map.itemDrops[i].dropRate;
            dropRateItems[i] = totalDropRate;
        }
    }

    private void InitPoolEnemies()
    {
        // One slot per prefab in map.listEnemies, indexed by miniWave.idEnemy.
        int[] countEnemies = new int[map.listEnemies.Count];

        for (int i = 0; i < wave.listWave.Count; i++)
        {
            Wave wave = this.wave.listWave[i];
            for (int j = 0; j < wave.miniWaves.Count; j++)
            {
                MiniWave miniWave = wave.miniWaves[j];
                // Pool size per enemy type is its largest single mini wave, not the sum. Example:
                // mini waves of 5 and 8 of one type give a pool of 8.
                if (miniWave.countEnemy > countEnemies[miniWave.idEnemy])
                {
                    countEnemies[miniWave.idEnemy] = miniWave.countEnemy;
                }
            }
        }

        int countSpiderChild = 0;
        int countMaokaiChild = 0;

        for (int i = 0; i < countEnemies.Length; i++)
        {
            if (countEnemies[i] != 0)
            {
                int id = map.listEnemies[i].GetComponent<Entity>().id;
                // The Entity id, not the list index, drives the extras below; ids 6 and 8 get no
                // pool of their own, only a share in the child pools.
                if (id != 6 && id != 8)
                {
                    pool.CreatePool(map.listEnemies[i], countEnemies[i]);
                }
                switch (id)
                {
                    case 4:
                        // Id 4 gets two extra pools, each two larger than its enemy count; id 11
                        // further down gets twelve stones per enemy.
                        pool.CreatePoolSkillEnemy5(countEnemies[i] + 2);
                        pool.CreatePoolAttackEnemy5(countEnemies[i] + 2);
                        break;

                    case 5:
                        pool.CreatePoolArrow(countEnemies[i]);
                        break;

                    case 11:
                        pool.CreatePoolBossStone(countEnemies[i] * 12);
                        break;

                    //For create child Spider
                    case 6:
                        // countSpiderChild ends as the largest of the id 6 count, eight per id 7
                        // enemy, and 12 when id 12 appears. Example: 3 id 7 enemies need 24.
                        if (countEnemies[i] > countSpiderChild)
                        {
                            countSpiderChild = countEnemies[i];
                        }
                        break;

                    //For create silk Spider
                    case 7:
                        if (countEnemies[i] * 8 > countSpiderChild)
                        {
                            countSpiderChild = countEnemies[i] * 8;
                        }
                        pool.CreatePoolSpiderSilk(countEnemies[i]);
                        break;

                    //For create child Maokai
                    case 8:
                        // Maokai child counts add up across ids 8 and 9 rather than taking the
                        // largest.
                        countMaokaiChild += countEnemies[i];
                        break;

                    //For create child Bubble Maokai
                    case 9:
                        countMaokaiChild += countEnemies[i];
                        break;

                    //For create child Bubble
                    case 12:
                        if (12 > countSpiderChild)
                        {
                            countSpiderChild = 12;
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        //Create child of Spider
        if (countSpiderChild != 0)
        {
            // Child pools are created only when some enemy needs them.
            pool.CreatePoolSpiderChild(countSpiderChild);
        }

        //Create child of Small Maokai
        if (countMaokaiChild != 0)
        {
            pool.CreatePoolMaokaiChild(countMaokaiChild);
        }
    }

    #endregion Init Game
}
