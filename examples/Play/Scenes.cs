// The game's three scenes, built in code from the game's own classes as Unity would load them.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene("Title", Title);
        SceneManager.RegisterScene("MainMenu", MainMenu);
        SceneManager.RegisterScene("GamePlay", GamePlay);
    }

    static GameObject Camera(float x = 0)
    {
        GameObject cam = Obj("Main Camera", null, x, 0, "MainCamera");
        cam.transform.position = new Vector3(x, 3, -10);
        cam.Add<Camera>();
        return cam;
    }

    /// <summary>A LoadingScene with its hidden panel, progress bar and tip.</summary>
    static LoadingScene Loading(Transform canvas)
    {
        GameObject panel = Obj("LoadingPanel", canvas, ui: true, active: false);
        LoadingScene loading = Obj("Loading", canvas, ui: true).Add<LoadingScene>();
        loading.loadingScene = panel;
        loading.progressBar = Bar("LoadingBar", panel.transform, 0);
        loading.Set("tip", Label("Tip", panel.transform));
        return loading;
    }

    static void Title()
    {
        Camera();
        Transform canvas = Obj("Canvas", ui: true).transform;
        Label("TapToStartText", canvas, "Tap to start");
        Obj("TapToStart").Add<TapToStart>().loading = Loading(canvas);
    }

    static void MainMenu()
    {
        Camera();
        Transform canvas = Obj("Canvas", ui: true).transform;
        LoadingScene loading = Loading(canvas);

        GameObject selectMap = Obj("SelectMap", canvas, ui: true, active: false);
        GameObject[] pages = { Obj("Page1", selectMap.transform, ui: true, active: false), Obj("Page2", selectMap.transform, ui: true, active: false) };
        ListMap saved = PlayerProfile.GetMaps();
        string[] states = { "", "open", "locked", "done" };
        for (int i = 0; i < Prefabs.maps.Length; i++)
            Label("Map" + (i + 1), pages[0].transform, $"Map {i + 1}: {states[saved.listMaps[i].state]}, {saved.listMaps[i].star} stars");
        Label("ComingSoonMaps", pages[1].transform, "More maps coming soon");
        selectMap.Add<SelectMapPanel>().Set("arrowBack", Obj("ArrowBack", selectMap.transform, ui: true)).Set("arrowNext", Obj("ArrowNext", selectMap.transform, ui: true))
            .Set("listPanel", pages).Set("listMapPrefab", Prefabs.maps).Set("loading", loading);

        GameObject compass = Obj("Compass", canvas, ui: true);
        Anim(compass, ("Clicked", Clip(0.5f)));
        GameObject menu = Obj("MainMenu");
        menu.Add<MainMenuManager>().Set("selectMap", selectMap).Set("data", Prefabs.player)
            .Set("txtName", Label("Name", canvas, "I'm Dino")).Set("txtLevel", Label("Level", canvas)).Set("txtCoin", Label("Coin", canvas)).Set("txtGem", Label("Gem", canvas))
            .Set("commingSoon", Obj("ComingSoon", canvas, ui: true, active: false)).Set("compass_Animator", compass.GetComponent<Animator>())
            .Set("audio", Speaker(menu)).Set("audioPress", Sound("press")).Set("audioFight", Sound("fight"));

        GameObject model = Obj("PlayerModel", null, 0, -1);
        Box(model, 2, 3);
        Anim(model);
        model.Add<PlayerMenu>();
    }

    static void GamePlay()
    {
        GameObject cam = Camera(9);
        Transform left = Obj("LeftBorder", cam.transform, -9).transform, right = Obj("RightBorder", cam.transform, 9).transform;
        cam.Add<CameraFollow>().Set("left", left).Set("right", right);
        cam.Add<CameraShake>().Set("magnitudeAttack", 0.1f).Set("durationAttack", 0.1f).Set("magnitudeBuf_Start", 0.2f);
        cam.Add<EZCameraShake.CameraShaker>();
        cam.Add<ShakeOnKeyPress>();
        Obj("Background").Add<BGMovement>().Set("speed", 0.5f).mar = new Material();

        Box(Obj("Ground", null, 500, 0, "Ground"), 2000, 10, cy: -5);

        Player();

        Obj("GamePlay").Add<GamePlayManager>().Set("leftBorderCam", left).Set("rightBorderCam", right)
            .Set("coinPref", Prefabs.coins).Set("soulPref", Prefabs.soul).Set("itemPref", Prefabs.items);
        Obj("Pool").Add<PoolManager>().Set("coinPref", Prefabs.coins).Set("soulPref", Prefabs.soul).Set("playerGhost", Prefabs.ghost)
            .Set("hitSlash", Prefabs.hitSlash).Set("arrow", Prefabs.arrow).Set("attackEnemy5", Prefabs.magic).Set("skillEnemy5", Prefabs.fire)
            .Set("maokaiChild", Prefabs.maokaiCPrefab).Set("silkPref", Prefabs.silk).Set("spiderChild", Prefabs.spiderCPrefab).Set("bossStone", Prefabs.stone);
        Obj("Timer").Add<TimerManager>();
        GameObject sound = Obj("Sound");
        sound.Add<SoundManager>().Set("music", Speaker(sound)).Set("effect", Speaker(sound))
            .Set("bgMusic", Sound("music")).Set("bgWin", Sound("win")).Set("bgLose", Sound("lose")).Set("coin", Sound("coin"))
            .Set("bufAttack", Sound("buffalo attack")).Set("bufDash", Sound("buffalo dash")).Set("bufStartThrow", Sound("buffalo magic"))
            .Set("bufThrow", Sound("buffalo throw")).Set("bufDie", Sound("buffalo die")).Set("enemyShield", Sound("shield"))
            .Set("enemyArrow", Sound("arrow")).Set("enemyExplosion", Sound("explosion"));
        ItemsManager items = Obj("Items").Add<ItemsManager>();
        items.player = Prefabs.player;
        items.dataSwordOption = Prefabs.swordOptions; items.dataArmorOption = Prefabs.armorOptions;
        items.dataRingOption = Prefabs.ringOptions; items.dataPendantOption = Prefabs.pendantOptions;
        items.dataSword = Prefabs.swordConfig; items.dataArmor = Prefabs.armorConfig; items.dataRing = Prefabs.ringConfig; items.dataPendant = Prefabs.pendantConfig;
        Obj("Tools").Add<ToolManager>().enemies = new[] { Prefabs.enemy1Prefab, Prefabs.buffaloPrefab, Prefabs.hecarimPrefab };

        Transform canvas = Obj("Canvas", ui: true).transform;
        canvas.gameObject.Add<Canvas>();
        GameUI(canvas);
        PlayerUI(canvas);
    }

    static void Player()
    {
        GameObject go = Obj("Player", null, 2, 0, "Player");
        Transform t = go.transform;
        Box(go, 1, 2, body: true);
        Box(Obj("Sword", t, 1.2f, 1, "Sword", active: false), 1.8f, 1.8f, trigger: true, cy: 0).gameObject.Add<PlayerAttack>();
        GameObject[] skill1 = { Obj("Skill1A", t, 1.5f, 1, active: false), Obj("Skill1B", t, 1.5f, 1, active: false) };
        foreach (GameObject s in skill1) Box(s, 3, 2, trigger: true, cy: 0).gameObject.Add<PlayerSkill1>();
        Box(Obj("Skill2", t, 0, 1, active: false), 6, 2, trigger: true, cy: 0).gameObject.Add<PlayerSkill2>();
        var slashes = new Animator[4];
        for (int i = 0; i < 4; i++) slashes[i] = Anim(Obj("Slash" + i, t, 1.2f, 1), ("Slash" + i, Clip(0.2f)));

        var states = new System.Collections.Generic.List<(string, AnimationClip)>
        {
            ("Dash", Loop(0.25f)), ("Skill3", Clip(0.6f, Call(0.6f, "OutAnimToIdle"))),
            ("Skill1", Clip(1f, Call(0.2f, "EnableSkill1", 0), Call(0.4f, "DisableSkill1", 0), Call(0.5f, "EnableSkill1", 1), Call(0.7f, "DisableSkill1", 1), Call(1f, "OutAnimToIdle"))),
            ("Skill2", Clip(0.8f, Open(0.3f, "Skill2"), Open(0.5f, "Skill2", false), Call(0.8f, "OutAnimToIdle"))),
            ("Hurt", Clip(0.3f, Call(0.3f, "OutAnimToIdle"))), ("KnockDown", Clip(1f)), ("Death", Clip(1f)),
        };
        for (int i = 1; i <= Prefabs.player.dmgAttack.Length; i++)
            states.Add(("Attack" + i, Clip(0.35f, Open(0.1f, "Sword"), Call(0.1f, "PlaySlash", i - 1), Open(0.25f, "Sword", false), Call(0.35f, "OutAttack"))));
        Anim(go, states.ToArray());

        go.Add<PlayerManager>().data = Prefabs.player;
        go.Add<PlayerController>().Set("ghostPrefab", Prefabs.ghost).Set("skill3Prefab", Prefabs.skill3);
        go.Add<PlayerEffect>().Set("attackAnim", slashes).Set("skill1", skill1);
    }

    static void GameUI(Transform canvas)
    {
        GameObject ui = Obj("GameUI", canvas, ui: true);
        Transform u = ui.transform;
        GameObject combo = Obj("Combo", u, ui: true, active: false);
        string[,] missionText = { { "Keep ", "% health" }, { "Clear map ", "" }, { "Reach a ", " hit combo" }, { "Dash ", " times" }, { "Use skills ", " times" }, { "Finish within ", " seconds" } };
        var missions = new Mission[6];
        for (int i = 0; i < 6; i++)
        {
            missions[i] = Obj("MissionTemplate" + i, u, active: false).Add<Mission>();
            missions[i].id = i; missions[i].name1 = missionText[i, 0]; missions[i].name2 = missionText[i, 1];
        }

        GameObject end = Obj("EndPanel", u, ui: true, active: false), failed = Obj("FailedPanel", u, ui: true, active: false);
        GameObject wing = Obj("WingWin", end.transform, ui: true);
        Anim(wing, ("Intro1", Clip(1)), ("Intro2", Clip(1)), ("Intro3", Clip(1)));

        ui.Add<UIGamePlayManager>().Set("wingWin", wing).Set("txtTime", Label("Time", u)).Set("canvas", canvas).Set("floatingText", Prefabs.floatingText)
            .Set("comboAttack", combo).Set("txtCombo", Label("ComboText", combo.transform)).Set("arrow", Label("Arrow", u, "GO >").gameObject).Set("missions", missions)
            .Set("endGamePanel", end).Set("txtMissionsEnd", Lines("Mission", end.transform)).Set("doneMarks", Marks("Done", end.transform))
            .Set("txtCoinEnd", Label("EndCoin", end.transform)).Set("txtSoulEnd", Label("EndSoul", end.transform))
            .Set("failedGamePanel", failed).Set("txtMissionsFailed", Lines("FailedMission", failed.transform)).Set("failedMarks", Marks("Failed", failed.transform))
            .Set("txtCoinFailed", Label("FailedCoin", failed.transform)).Set("txtSoulFailed", Label("FailedSoul", failed.transform));
        Loading(canvas);

        GameObject progress = Obj("ProgressWave", canvas, ui: true);
        var bars = new GameObject[3];
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i] = Obj("WaveBar" + (i + 2), progress.transform, ui: true, active: false);
            for (int j = 0; j < i + 2; j++) Obj("Wave" + (j + 1), bars[i].transform, 100 * (j + 1) / (i + 2), ui: true);
        }
        progress.Add<UIProgressWave>().Set("listUIProgess", bars).Set("progressWave", Obj("WaveSlider", progress.transform, ui: true).transform).Set("speed", 50f);
    }

    static Text[] Lines(string name, Transform parent) => new[] { Label(name + "0", parent), Label(name + "1", parent), Label(name + "2", parent) };

    static GameObject[] Marks(string name, Transform parent) =>
        new[] { Bar(name + "0", parent, active: false).gameObject, Bar(name + "1", parent, active: false).gameObject, Bar(name + "2", parent, active: false).gameObject };

    static void PlayerUI(Transform canvas)
    {
        GameObject joystick = Obj("Joystick", canvas, 150, 100, ui: true);
        ((RectTransform)joystick.transform).sizeDelta = new Vector2(200, 200);
        Obj("Knob", joystick.transform, ui: true);
        joystick.Add<UIPlayerMovement>().myCanvas = canvas.GetComponent<Canvas>();

        GameObject attack = Obj("AttackButton", canvas, ui: true);
        Anim(attack, ("UIAttackDown", Clip(0.1f)), ("UIAttackUp", Clip(0.1f)));
        attack.Add<UIPlayerAttack>();

        GameObject player = Obj("PlayerUI", canvas, ui: true);
        Transform p = player.transform;
        player.Add<UIPlayerController>().Set("data", Prefabs.player).Set("mashDash", Bar("DashMask", p, 0)).Set("mashSkill1", Bar("Skill1Mask", p, 0))
            .Set("mashSkill2", Bar("Skill2Mask", p, 0)).Set("mashSkill3", Bar("Skill3Mask", p, 0)).Set("healthBar", Bar("HealthBar", p));
    }
}
