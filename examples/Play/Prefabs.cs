// The game's data assets and prefabs, made once and kept across scene loads as Unity keeps its
// project assets. Art is left out: renderers are blank and sprites are empty placeholders.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class Prefabs
{
    public static readonly Player player = Asset<Player>("Player", p =>
    {
        p.dmgBase = 20; p.health = 300; p.armor = 10; p.baseExp = 10;
        p.speedMove = 5; p.speedDash = 15;
        p.timeResetCombo = 0.5f; p.timeMissionCombo = 1.5f; p.timeResetKnockDown = 1f;
        p.timeCoolDownDash = 2; p.timeCoolDownSkill1 = 5; p.timeCoolDownSkill2 = 6; p.timeCoolDownSkill3 = 8;
        p.distanceFowardAttack = 0.2f;
        p.dmgAttack = new[] { 1f, 1.2f, 1.5f, 2f };
        p.dmgSkill1 = new[] { 1.5f, 2f };
        p.dmgSkill2 = 3; p.numberSkill3 = 3; p.dmgSkill3 = 2;
    });

    public static readonly BossBuffalo buffaloData = Asset<BossBuffalo>("Buffalo", b =>
    {
        b.health = 800; b.armor = 20; b.dmgBase = 20; b.dmgDash = 30; b.dmgStone = 15; b.dmgSkill = 25;
        b.moveSpeed = 2; b.dashSpeed = 14; b.attackRange = 2.5f;
        b.minTimeAttackPending = 1; b.maxTimeAttackPending = 2;
        b.timeCountDownThrow = 6; b.timeStun = 2; b.scaleDistanceThrow = 3;
        b.distance2Stone = 2; b.timeInit2Stone = 0.3f;
        b.soulReward = 20; b.coinReward = 50;
    });

    public static readonly BossHecarim hecarimData = Asset<BossHecarim>("Hecarim", h =>
    {
        h.health = 1000; h.armor = 20; h.dmgBase = 25; h.moveSpeed = 3; h.attackRange = 2.5f;
    });

    static EnemySkeleton Enemy(string name, float health, float armor, float damage, float speed, float range, int coin, int soul, System.Action<EnemySkeleton> more = null) =>
        Asset<EnemySkeleton>(name, e =>
        {
            e.health = health; e.armor = armor; e.damage = damage; e.moveSpeed = speed; e.attackRange = range;
            e.minTimeAttackPending = 1; e.maxTimeAttackPending = 2;
            e.forceKnockDown = new Vector3(3, 6, 0);
            e.coinReward = coin; e.soulReward = soul;
            more?.Invoke(e);
        });

    public static readonly EnemySkeleton enemy1 = Enemy("Skeleton", 60, 10, 6, 2, 1.5f, 7, 2);
    public static readonly EnemySkeleton enemy2 = Enemy("Skeleton Warrior", 80, 15, 8, 2.2f, 1.5f, 9, 2);
    public static readonly EnemySkeleton enemy3 = Enemy("Skeleton Brute", 100, 15, 8, 1.8f, 1.6f, 12, 3);
    public static readonly EnemySkeleton enemy4 = Enemy("Skeleton Shield", 90, 25, 6, 1.8f, 1.5f, 12, 3);
    public static readonly EnemySkeleton enemy5 = Enemy("Skeleton Caster", 50, 5, 8, 2, 8, 10, 3, e =>
    {
        e.speedMagic = 6; e.distanceMoveBack = 3; e.distanceStopMoveBack = 7;
    });
    public static readonly EnemySkeleton enemy6 = Enemy("Skeleton Archer", 50, 5, 6, 2, 9, 10, 3, e =>
    {
        e.forceArrow = new Vector3(6, 5, 0); e.distanceMoveBack = 3; e.distanceStopMoveBack = 7;
    });
    public static readonly EnemySkeleton spiderM = Enemy("Spider Mother", 150, 10, 10, 1.5f, 1.8f, 20, 5, e =>
    {
        e.silkRange = 6; e.silkSpeed = 8; e.timeBindingPlayer = 1.5f; e.timeBorn = 8;
        e.minSpiderChild = 2; e.maxSpiderChild = 3; e.forceBorn = new Vector3(-3, 4, 0);
    });
    public static readonly EnemySkeleton spiderC = Enemy("Spider Child", 20, 0, 4, 3, 1.2f, 2, 1);
    public static readonly EnemySkeleton maokaiM = Enemy("Maokai", 160, 15, 10, 1.5f, 2, 20, 5, e =>
    {
        e.timeThrow = 10; e.forceThrow = new Vector3(-4, 6, 0);
    });
    public static readonly EnemySkeleton maokaiC = Enemy("Maokai Child", 20, 0, 12, 5, 1, 0, 0, e => e.forceJump = 5);

    static OptionConfig Options(string name) => Asset<OptionConfig>(name, o =>
    {
        o.optionConfigs = new List<OptionConfigAsset>();
        string[] names = { "Life steal", "Attack speed", "Move speed", "Coin bonus", "Soul bonus", "Crit damage", "Cool-down", "Fury" };
        for (int i = 0; i < 8; i++) o.optionConfigs.Add(new OptionConfigAsset { name = names[i], minValue = 1, maxValue = 5, valueUpgrade = 1 });
    });

    public static readonly OptionConfig swordOptions = Options("Sword Options"), armorOptions = Options("Armor Options"),
        ringOptions = Options("Ring Options"), pendantOptions = Options("Pendant Options");
    public static readonly SwordConfig swordConfig = Asset<SwordConfig>("Sword", c => { c.minDmg = 5; c.maxDmg = 15; c.minOption = 1; c.maxOption = 3; c.valueUpgrade = 2; });
    public static readonly ArmorConfig armorConfig = Asset<ArmorConfig>("Armor", c => { c.minArmor = 2; c.maxArmor = 8; c.minOption = 1; c.maxOption = 3; c.valueUpgrade = 1; });
    public static readonly RingConfig ringConfig = Asset<RingConfig>("Ring", c => { c.minPerRateCrit = 5; c.maxPerRateCrit = 15; c.minOption = 0; c.maxOption = 2; c.valueUpgrade = 1; });
    public static readonly PendantConfig pendantConfig = Asset<PendantConfig>("Pendant", c => { c.minPerIncHealth = 5; c.maxPerIncHealth = 15; c.minOption = 0; c.maxOption = 2; c.valueUpgrade = 1; });

    #region Pickups and effects
    static GameObject Coin(int value)
    {
        GameObject go = Obj("Coin" + value, isPrefab: true);
        Box(go, 0.4f, 0.4f, body: true);
        go.Add<SpriteRenderer>();
        go.Add<CoinManager>().Set("timeLife", 5f).coinValue = value;
        return go;
    }

    public static readonly GameObject[] coins = { Coin(1), Coin(5), Coin(10) };

    public static readonly GameObject soul = Pickup("Soul", go =>
    {
        go.Add<ParticleSystem>();
        go.Add<SoulManager>().Set("speedSoul", 2f).Set("timeDestroy", 0.3f);
    });

    public static readonly GameObject hitSlash = Pickup("HitSlash", go => go.Add<SpriteRenderer>());

    public static readonly GameObject ghost = Pickup("Ghost", go =>
    {
        Animator a = go.Add<Animator>();
        go.Add<PlayerGhost>().Set("timeLife", 0.3f).Set("animator", a).Set("m_Mat", go.Add<SpriteRenderer>()).Set("fillPhaseColor", Color.white);
    });

    static GameObject Item(int id, string name)
    {
        GameObject go = Obj(name, isPrefab: true);
        Box(go, 0.6f, 0.6f, body: true);
        go.Add<SpriteRenderer>();
        Item item = go.Add<Item>();
        item.id = id; item.type = id + 1; item.name = name; item.star = 1; item.image = new Sprite();
        return go;
    }

    /// <summary>Indexed by ItemDrop.id.</summary>
    public static readonly GameObject[] items = { Item(0, "Sword"), Item(1, "Armor"), Item(2, "Ring"), Item(3, "Pendant") };

    static GameObject Pickup(string name, System.Action<GameObject> init) => Setup(Obj(name, isPrefab: true), init);

    static GameObject Setup(GameObject go, System.Action<GameObject> init)
    {
        init(go);
        return go;
    }

    public static readonly GameObject skill3 = Pickup("Skill3", go =>
    {
        Box(go, 1.5f, 2, trigger: true);
        GameObject shadow = Obj("Shadow", go.transform);
        go.Add<PlayerSkill3_Old>().Set("shadow", shadow.transform).Set("speedSkill", 12f).Set("speedSlow", 6f).Set("xSpeedSlow", 1f).Set("xNextSkill", 1.5f);
    });

    public static readonly GameObject floatingText = Pickup("CoinText", go => go.Add<UnityEngine.UI.Text>());
    #endregion

    #region Projectiles
    static GameObject Projectile(string name, bool gravity, string tag = null, bool body = true)
    {
        GameObject go = Obj(name, isPrefab: true, tag: tag);
        Box(go, 0.5f, 0.5f, trigger: true, body: body, gravity: gravity, cy: 0);
        go.Add<SpriteRenderer>();
        return go;
    }

    public static readonly GameObject magic = Projectile("Magic", false), fire = Projectile("FirePillar", false),
        arrow = Projectile("Arrow", true), silk = Projectile("Silk", false), stone = Projectile("Stone", false, "BossStone", false);

    static Prefabs()
    {
        magic.Add<Enemy5SkeletonAttack>().Set("data", enemy5);
        fire.Add<Enemy5SkeletonSkill>().Set("data", enemy5);
        arrow.Add<Enemy6SkeletonAttack>().Set("data", enemy6);
        silk.Add<SpiderMSilk>().Set("data", spiderM);
        stone.Add<BossBuffaloStone>().Set("data", buffaloData).Set("imgStone", new[] { new Sprite(), new Sprite() })
            .Set("speedRotate", 360f).Set("speedMoveUp", 6f).Set("speedMoveThrow", 12f);
    }
    #endregion

    #region Enemies
    static readonly AnimationClip behit = Clip(0.4f, Call(0.4f, "OutAnimToMoveState"));
    static readonly AnimationClip knockUp = Clip(0.6f, Call(0.6f, "OutAnimToMoveState"));
    /// <summary>The mothers' knock-down: they do not wait to land, the clip gets them up.</summary>
    static readonly AnimationClip getUp = Clip(2f, Call(2f, "OutAnimToMoveState"));

    /// <summary>An enemy prefab's body: tagged Enemy, with its type, a box standing on its position and a renderer.</summary>
    static GameObject EnemyBody(string name, int id, float w, float h)
    {
        GameObject go = Obj(name, tag: "Enemy", isPrefab: true);
        go.Add<Entity>().id = id;
        Box(go, w, h, body: true);
        go.Add<MeshRenderer>();
        return go;
    }

    static AnimationClip Swing(float length = 0.8f) =>
        Clip(length, Open(0.3f, "Hitbox"), Open(0.45f, "Hitbox", false), Call(length, "OutAttack"));

    /// <summary>
    /// A skeleton, spider or Maokai: a body, its melee hitbox (closed) in front when it has one, its
    /// clips, controller and manager; wire sets what only its kind has.
    /// </summary>
    static GameObject Enemy<TController, TManager>(string name, int id, EnemySkeleton data, float w, float h, bool facesRight, System.Type attack,
        System.Action<TController, Transform> wire, params (string, AnimationClip)[] states)
        where TController : EnemySkeletonController where TManager : Component
    {
        GameObject go = EnemyBody(name, id, w, h);
        var all = new List<(string, AnimationClip)> { ("Behit", behit), ("KnockDown", Loop()), ("KnockUp", knockUp), ("Death", Clip(2)) };
        if (attack != null)
        {
            GameObject hitbox = Obj("Hitbox", go.transform, (facesRight ? 1 : -1) * (w / 2 + 0.5f), h / 2, active: false);
            Box(hitbox, 1.5f, h, trigger: true, cy: 0);
            hitbox.AddComponent(attack);
            all.Add(("Attack", Swing()));
        }
        all.AddRange(states);
        Anim(go, all.ToArray());
        TController c = go.Add<TController>();
        c.Set("data", data).Set("fillPhaseColor", Color.white);
        wire?.Invoke(c, go.transform);
        go.Add<TManager>();
        return go;
    }

    public static readonly GameObject enemy1Prefab = Enemy<Enemy1SkeletonController, Enemy1SkeletonManager>("Enemy1", 0, enemy1, 1, 2, false, typeof(Enemy1SkeletonAttack), null);
    public static readonly GameObject enemy2Prefab = Enemy<Enemy2SkeletonController, Enemy2SkeletonManager>("Enemy2", 1, enemy2, 1, 2, false, typeof(Enemy2SkeletonAttack), null);
    public static readonly GameObject enemy3Prefab = Enemy<Enemy3SkeletonController, Enemy3SkeletonManager>("Enemy3", 2, enemy3, 1, 2, false, typeof(Enemy3SkeletonAttack), null,
        ("Attack1", Swing()), ("Attack2", Swing(1.2f)));
    public static readonly GameObject enemy4Prefab = Enemy<Enemy4SkeletonController, Enemy4SkeletonManager>("Enemy4", 3, enemy4, 1, 2, false, typeof(Enemy4SkeletonAttack),
        (c, t) => c.Set("m_AudioSource", Speaker(t.gameObject)),
        ("Defend", Clip(0.5f, Call(0.1f, "AudioShield"), Call(0.5f, "OutAttack"))));
    public static readonly GameObject enemy5Prefab = Enemy<Enemy5SkeletonController, Enemy5SkeletonManager>("Enemy5", 4, enemy5, 1, 2, false, null,
        (c, t) => c.Set("magicAttack", magic).Set("fireSkill", fire).Set("attackPos", Obj("AttackPos", t, -0.8f, 1.2f).transform).Set("skillPos", Obj("SkillPos", t).transform),
        ("Attack1", Clip(0.8f, Call(0.4f, "StartAttack"), Call(0.8f, "OutAttack"))), ("Attack2", Clip(0.8f, Call(0.4f, "StartAttack"), Call(0.8f, "OutAttack"))));
    public static readonly GameObject enemy6Prefab = Enemy<Enemy6SkeletonController, Enemy6SkeletonManager>("Enemy6", 5, enemy6, 1, 2, false, null,
        (c, t) => c.Set("arrowPrefab", arrow).Set("arrowPos", Obj("AttackPos", t, -0.8f, 1.2f).transform).Set("m_AudioSource", Speaker(t.gameObject)),
        ("Attack", Clip(0.9f, Call(0.5f, "StartAttack"), Call(0.5f, "AudioArrow"), Call(0.9f, "OutAttack"))));

    public static readonly GameObject spiderCPrefab = Enemy<SpiderCController, SpiderCManager>("SpiderC", 6, spiderC, 0.8f, 0.8f, true, typeof(SpiderCAttack), null);

    public static readonly GameObject spiderMPrefab = Enemy<SpiderMController, SpiderMManager>("SpiderM", 7, spiderM, 1.6f, 1.6f, true, typeof(SpiderMAttack),
        (c, t) =>
        {
            Transform pos = Obj("SpawnPos", t, 0.6f, 1.6f).transform;
            c.Set("silkPrefab", silk).Set("spiderChild", spiderCPrefab).Set("silkPos", pos).Set("bornPos", pos);
        },
        ("Attack1", Swing()), ("Attack2", Clip(0.8f, Call(0.4f, "ShotSilk"), Call(0.8f, "OutAttack"))),
        ("Born", Clip(1.2f, Call(0.3f, "StartBorningSpiderChild"), Call(1.2f, "OutBorn"))), ("KnockDown", getUp));

    public static readonly GameObject maokaiCPrefab = Setup(EnemyBody("MaokaiC", 8, 0.8f, 0.8f), go =>
    {
        Speaker(go);
        GameObject blast = Obj("Explosive", go.transform, 0, 0.4f, active: false);
        Box(blast, 2.5f, 2.5f, trigger: true, cy: 0);
        blast.Add<MaokaiCExplosive>();
        ParticleSystem particles = Obj("Explosion", go.transform).Add<ParticleSystem>();
        Anim(go, ("Explosive", Clip(0.5f, Call(0.3f, "Explosion"), Open(0.3f, "Explosive"), Open(0.45f, "Explosive", false))));
        go.Add<MaokaiCController>().Set("data", maokaiC).Set("explosion", particles).Set("fillPhaseColor", Color.white);
        go.Add<MaokaiCManager>();
    });

    public static readonly GameObject maokaiMPrefab = Enemy<MaokaiMController, MaokaiMManager>("MaokaiM", 9, maokaiM, 1.6f, 1.6f, true, typeof(MaokaiMAttack),
        (c, t) => c.Set("maokaiChild", maokaiCPrefab).Set("throwPos", Obj("SpawnPos", t, 0.6f, 1.6f).transform),
        ("Throw", Clip(0.8f, Call(0.4f, "StartThrowingMaokaiChild"), Call(0.8f, "OutThrow"))), ("KnockDown", getUp));

    public static readonly GameObject buffaloPrefab = Setup(EnemyBody("Buffalo", 11, 2.5f, 2.5f), go =>
    {
        Speaker(go);
        Transform t = go.transform;
        Box(Obj("Attack", t, -2, 1.2f, active: false), 2.5f, 2.5f, trigger: true, cy: 0).gameObject.Add<BossBuffaloAttack>();
        Box(Obj("Dash", t, -1.3f, 1.2f, active: false), 1.5f, 2.5f, trigger: true, cy: 0).gameObject.Add<BossBuffaloDash>();
        Box(Obj("Skill", t, 0, 0.5f, active: false), 8, 1, trigger: true, cy: 0).gameObject.Add<BossBuffaloSkill>();
        GameObject rage = Obj("Rage", t, active: false);
        Anim(go,
            ("Attack1", Clip(0.9f, Call(0.3f, "AudioAttack"), Open(0.4f, "Attack"), Open(0.55f, "Attack", false), Call(0.9f, "OutAttack"))),
            ("Attack2", Clip(0.9f, Call(0.3f, "AudioAttack"), Open(0.4f, "Attack"), Open(0.55f, "Attack", false), Call(0.9f, "OutAttack"))),
            ("StartDash", Clip(0.6f, Call(0.3f, "AudioDash"), Open(0.6f, "Dash"), Call(0.6f, "StartDash"))),
            ("EndDash", Clip(0.6f, Call(0.6f, "OutAnimToMoveState"))),
            ("Throw", Clip(1f, Call(0.2f, "AudioStartMagic"), Call(0.6f, "AudioThrowStone"), Call(1f, "OutThrow"))),
            ("Skill", Clip(1.2f, Call(0.2f, "ShakeStartSkill"), Open(0.5f, "Skill"), Open(0.7f, "Skill", false), Call(1.2f, "OutAnimToMoveState"))),
            ("Stun", Loop()), ("Death", Clip(2, Call(0f, "AudioDie"))));
        go.Add<BossBuffaloController>().Set("data", buffaloData).Set("stoneUpPos", Obj("StoneUp", t, 0, 4).transform)
            .Set("stoneThrowPos", Obj("StoneThrow", t, 0, 6).transform).Set("stonePrefab", stone).Set("shakeTimeStart", 0.3f)
            .Set("slashEffect", Obj("Slash", t, -2, 1.2f).transform).Set("fillPhaseColor", Color.white);
        go.Add<BossBuffaloManager>().Set("rageEffect", rage).haveRage = true;
    });

    public static readonly GameObject hecarimPrefab = Setup(EnemyBody("Hecarim", 12, 2, 2.5f), go =>
    {
        Box(Obj("Attack", go.transform, -1.8f, 1.2f, active: false), 2, 2.5f, trigger: true, cy: 0).gameObject.Add<BossHecarimAttack>();
        Anim(go, ("Attack", Clip(0.8f, Open(0.3f, "Attack"), Open(0.5f, "Attack", false))));
        go.Add<BossHecarimController>().data = hecarimData;
    });
    #endregion

    #region Maps
    static MiniWave Mini(int idEnemy, int count, float delay = 0, float scale = 1) => new MiniWave
    {
        idEnemy = idEnemy, countEnemy = count, timeDelaySpawn = delay, timeRateSpawn = 1,
        scaleHP = scale, scaleDamage = scale, scaleArmor = scale, scaleCoin = scale, scaleSoul = scale, scaleSpeed = 1,
    };

    static Wave Area(float min, params MiniWave[] miniWaves) => new Wave { minPosCam = min, maxPosCam = min + 24, miniWaves = new List<MiniWave>(miniWaves) };

    static GameObject Map(string name, GameObject[] enemies, Wave[] waves, params (int id, int value)[] missions)
    {
        GameObject go = Obj(name, isPrefab: true);
        go.Add<WaveManager>().listWave = new List<Wave>(waves);
        MapDetail map = go.Add<MapDetail>();
        map.listEnemies = new List<GameObject>(enemies);
        map.dropRateItem = 10;
        map.itemDrops = new List<ItemDrop> { new ItemDrop { id = 0, dropRate = 40 }, new ItemDrop { id = 1, dropRate = 30 }, new ItemDrop { id = 2, dropRate = 15 }, new ItemDrop { id = 3, dropRate = 15 } };
        foreach (var m in missions) map.listMissionInGame.Add(new MissionInGame { id = m.id, value = m.value });
        map.coinRewardStar = new[] { 20, 40, 80 };
        return go;
    }

    public static readonly GameObject[] maps =
    {
        Map("Map1", new[] { enemy1Prefab, enemy2Prefab, enemy3Prefab, enemy4Prefab, enemy5Prefab, enemy6Prefab },
            new[] { Area(0, Mini(0, 3), Mini(1, 2, 2)), Area(30, Mini(2, 2), Mini(3, 2, 1)), Area(60, Mini(4, 2), Mini(5, 2, 1)) },
            (1, 1), (0, 50), (2, 10)),
        Map("Map2", new[] { spiderMPrefab, spiderCPrefab, maokaiMPrefab, maokaiCPrefab, buffaloPrefab },
            new[] { Area(0, Mini(0, 1), Mini(2, 1, 1)), Area(30, Mini(4, 1, 0, 0.5f)) },
            (1, 2), (3, 2), (5, 300)),
    };
    #endregion
}
