/*
 * Runs the buffalo boss as a state machine from Update. Each frame it works out which side the
 * player is on and then walks or dashes. In Idle or Move it checks for a throw first and then for
 * melee. Melee attacks and dashes share one counter, so they come in a fixed cycle. Throws wait on
 * a cooldown and a minimum distance to the player. OutAttack, StartDash, OutThrow and
 * OutAnimToMoveState move the machine out of the attack, dash and throw states. BossBuffaloManager
 * and BossBuffaloDash switch it to Death, Rage and Stun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossBuffaloController : PoolObject
{
    /// <summary>
    /// Shared tuning asset; the attack, dash and skill hitboxes and BossBuffaloManager also read it
    /// through this field.
    /// </summary>
    public BossBuffalo data;

    /// <summary>
    /// The serialized borders are replaced in InitStart by the camera borders from GamePlayManager.
    /// </summary>
    [SerializeField] private Transform leftBorder, rightBorder;
    [SerializeField] private Transform stoneUpPos, stoneThrowPos;
    [SerializeField] private GameObject stonePrefab;
    [SerializeField] private float shakeTimeStart;

    [SerializeField] private Transform slashEffect;
    /// <summary>
    /// Slash effect scale captured in InitStart; SetStateAttack restores it, or mirrors its x, to
    /// face the player.
    /// </summary>
    Vector3 orgScaleSlash;

    float moveSpeed, dashSpeed, attackRange, curAttackRange, minTimeAttackPending, maxTimeAttackPending;
    float timeCountDownThrow, scaleDistanceThrow, distance2Stone, timeInit2Stone;

    /// <summary>
    /// Public because BossBuffaloManager reads it to ignore hits during Death, StartDash and
    /// Dashing.
    /// </summary>
    public BuffaloState bossState;
    public MoveState moveState;

    Vector3 velocityMoveRight, velocityMoveLeft;
    Vector3 targetDash;

    /// <summary>
    /// Counts melee actions from 1 to 3 in CheckAttackPlayer: 1 and 2 are attacks, 3 is a dash, and
    /// then it wraps.
    /// </summary>
    int curAttack;

    /// <summary>
    /// Cleared during the random pause after an attack; only the Idle branch of CheckAttackPlayer
    /// waits for it.
    /// </summary>
    bool canAttack = true;
    bool isNearPlayer;

    public bool isRage = false;
    /// <summary>
    /// Takes the values 1 when the boss is right of the player, -1 when it is left, and 0 when the
    /// player is mostly above or below.
    /// </summary>
    float direction;

    /// <summary>
    /// timePendingThrow is the Time.time of the last OutThrow, or 0 at first; distanceThrow is the
    /// least distance to the player at which a throw can start.
    /// </summary>
    float timePendingThrow, distanceThrow;

    int coinReward, soulReward;
    float scaleDamage;

    Rigidbody m_Rigidbody;
    Transform m_Transform;
    MeshRenderer m_Sprite;
    Animator m_Animator;
    AudioSource m_AudioSource;
    PlayerController player;

    //fill phase color content
    Renderer m_Mat;
    int fillPhase;
    [SerializeField] Color fillPhaseColor;
    /// <summary>
    /// fillPhaseColor is both the configured flash color and the value that ChangeColorIE fades;
    /// orgColor keeps the configured color so it can be put back.
    /// </summary>
    Color orgColor;
    MaterialPropertyBlock block;

    void Awake()
    {
        CacheComponent();
    }

    // Use this for initialization
    void Start()
    {
        InitStart();
    }

    void OnEnable()
    {
        InitOnEnable();
        SetDirection();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateEnemy();
    }

    #region Update Enemy
    void UpdateEnemy()
    {
        // Example: boss at x 5 and player at x 2 on the same height give (3,0,0), normalized x 1,
        // so direction is 1 and the boss walks left; a player straight below gives 0.
        direction = Mathf.Round(GetDistanceToPlayer().normalized.x);

        switch (bossState)
        {
            case BuffaloState.Idle:
                {
                    // Idle waits until the last CheckAttackPlayer found the player out of range,
                    // then starts walking.
                    if (!isNearPlayer)
                        SetStateMoving();
                }
                break;

            case BuffaloState.Move:
                {
                    Moving();
                }
                break;

            case BuffaloState.Dashing:
                {
                    Dashing();
                }
                break;
        }

        //in state idle or move
        if (bossState.In(BuffaloState.Move, BuffaloState.Idle))
         {
            SetDirection();
            CheckCanThrow();
            CheckAttackPlayer();
        }      
    }
    #endregion

    #region Set State Idle
    void SetStateIdle()
    {
        bossState = BuffaloState.Idle;
        PlayAnimation("Idle");
      
    }
    #endregion

    #region Set State Moving
    void SetStateMoving()
    {
        bossState = BuffaloState.Move;
        PlayAnimation("Move");
        
    }
    #endregion

    #region Moving
    void Moving()
    {
        // With direction 0 the velocity stays as it was.
        if (direction > 0)
        {
            m_Rigidbody.velocity = velocityMoveLeft;
        }
        else if (direction < 0)
        {
            m_Rigidbody.velocity = velocityMoveRight;
        }
    }
    #endregion

    #region Set Direciton
    void SetDirection()
    {
        // A yaw of 180 faces a player on the right and 0 faces one on the left; with direction 0
        // the current facing is kept.
        if (direction < 0)
        {
            m_Transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }
        else if (direction > 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }       
    }
    #endregion

    #region Set State Attack
    void SetStateAttack()
    {
        bossState = BuffaloState.Attack;
        int rand;
       
        // Within 2 units Attack2 plays; otherwise Attack1 plays, with the slash mirrored when the
        // player is to the right.
        if(GetDistanceToPlayer().magnitude < 2f)
        {
            rand = 2;
        }
        else
        {
            rand = 1;

            if(direction > 0)
            {
                slashEffect.localScale = orgScaleSlash;
            }
            else
            {
                slashEffect.localScale = new Vector3(-orgScaleSlash.x, orgScaleSlash.y, orgScaleSlash.z);
            }
        }
        

        PlayAnimation("Attack" + rand);
    }
    #endregion

    #region Check Attack Player
    void CheckAttackPlayer()
    {
        if (GetDistanceToPlayer().magnitude <= curAttackRange)
        {
            isNearPlayer = true;

            // In Move an attack starts at once; in Idle it waits out the cooldown set by
            // CanNextAttack.
            if (bossState == BuffaloState.Move || (bossState == BuffaloState.Idle && canAttack))
            {
                // Example starting from 0: successive calls give 1 attack, 2 attack, 3 dash, then
                // the counter resets to 0 and the next call gives 1 attack again.
                if (curAttack == 3)
                {
                    curAttack = 0;
                }
                curAttack++;
                if (curAttack < 3)
                {
                    SetStateAttack();
                }
                else
                {
                    SetStateDash();
                }
            }
        }
        else
            isNearPlayer = false;
    }
    #endregion

    #region Out Attack
    void OutAttack()
    {
        SetStateIdle();
        StartCoroutine(CanNextAttack());

        // After the second attack the range widens to 25, so the dash that comes next (curAttack
        // 3) can start from farther away; StartDash sets it back to attackRange.
        if (curAttack == 2)
        {
            curAttackRange = 25;
        }

    }
    #endregion

    #region Can Next Attack
    IEnumerator CanNextAttack()
    {
        canAttack = false;
        // The float overload of Random.Range can return either bound, so the pause lies in [min,
        // max] seconds.
        float randomTime = Random.Range(minTimeAttackPending, maxTimeAttackPending);
        yield return new WaitForSeconds(randomTime);
        canAttack = true;
    }
    #endregion

    #region Set State Dash
    void SetStateDash()
    {
        bossState = BuffaloState.StartDash;
        PlayAnimation("StartDash");

        // The dash runs to the camera border on the far side of the player: the left border when
        // the boss is to the player's right, otherwise the right border.
        if (direction > 0)
        {
            targetDash = new Vector3(leftBorder.position.x,
                                    m_Transform.position.y, 0);
        }
        else
        {
            targetDash = new Vector3(rightBorder.position.x,
                                    m_Transform.position.y, 0);
        }

    }
    #endregion

    #region Start Dash
    void StartDash()
    {
        bossState = BuffaloState.Dashing;
        curAttackRange = attackRange;
    }
    #endregion

    #region Dashing
    void Dashing()
    {     
        m_Transform.position = Vector3.MoveTowards(m_Transform.position, targetDash, dashSpeed * Time.deltaTime);
        
        // MoveTowards returns the target itself on the last step, so this exact float comparison
        // is met when the dash arrives.
        if(m_Transform.position.x == targetDash.x)
        {
            EndDash();
        }
    }
    #endregion

    #region End Dash
    void EndDash()
    {
        bossState = BuffaloState.EndDash;
        PlayAnimation("EndDash");
    }
    #endregion

    #region ChangeToColor
    public void ChangeColor()
    {
        PoolManager.instance.ReuseHitSlash(m_Transform.position);
        StartCoroutine(ChangeColorIE());
    }

    public IEnumerator ChangeColorIE()
    {
        // Example: a flash color of (1,1,1) loses 0.06 per channel every 0.02 s and reaches black
        // after 17 steps, about 0.34 s; then the configured color is restored for the next flash.
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);

        while (true)
        {
            fillPhaseColor = new Color(Mathf.MoveTowards(fillPhaseColor.r, 0, 0.06f), Mathf.MoveTowards(fillPhaseColor.g, 0, 0.06f), Mathf.MoveTowards(fillPhaseColor.b, 0, 0.06f));

            block.SetColor(fillPhase, fillPhaseColor);
            m_Mat.SetPropertyBlock(block);

            yield return new WaitForSeconds(0.02f);
            if (fillPhaseColor.r == 0 && fillPhaseColor.g == 0 && fillPhaseColor.b == 0)
            {
                fillPhaseColor = orgColor;
                break;
            }
        }
    }
    #endregion

    #region Out Animation To Move State
    void OutAnimToMoveState()
    {
        SetStateMoving();
    }
    #endregion

    #region Death
    public void Death()
    {
        bossState = BuffaloState.Death;
        // The Enemy tag is removed here and set again in InitOnEnable.
        gameObject.tag = "Untagged";

        StartCoroutine(AnimLedDeath());
        GamePlayManager.instance.EnemyDeath(m_Rigidbody.position, coinReward, soulReward);
        GamePlayManager.instance.IncToTalKillWave(false);

        PlayAnimation("Death");
    }

    IEnumerator AnimLedDeath()
    {
        // Waits 2 s, then toggles the renderer six times (count 0 to 5), 0.2 s apart; an even
        // number of toggles leaves it visible before Destroy.
        yield return new WaitForSeconds(2f);
        int count = 0, countLed = 5;

        while (count <= countLed)
        {
            m_Sprite.enabled = !m_Sprite.enabled;
            count += 1;
            yield return new WaitForSeconds(0.2f);
        }

        Destroy();
    }
    #endregion

    #region Rage
    public void SetStateRage()
    {
        // Affects throw choice and stone count. Cleared when the boss is enabled again.
        isRage = true;
    }
    #endregion

    #region Set State Throw
    void SetStateThrow()
    {
        bossState = BuffaloState.Throw;
        PlayAnimation("Throw");
        InitStone();
    }
    #endregion

    #region Set State Skill
    void SetStateSkill()
    {
        bossState = BuffaloState.Skill;
        PlayAnimation("Skill");
    }
    #endregion

    #region Init Stone
    void InitStone()
    {
        if (isRage)
        {
            StartCoroutine(InitOderStone());
        }
        else
        {
            // ReuseNotActive hands back an inactive stone, so throwPos and scaleDamge are set
            // before SetActive triggers the stone's OnEnable, which reads them.
            GameObject stone = PoolManager.instance.ReuseNotActive(stonePrefab, stoneUpPos.position, Quaternion.identity);

            BossBuffaloStone script = stone.GetComponent<BossBuffaloStone>();
            script.throwPos = stoneThrowPos.position;
            script.scaleDamge = scaleDamage;

            stone.SetActive(true);
        }
    }

    IEnumerator InitOderStone()
    {
        // Places three stones distance2Stone apart around stoneUpPos: with x 10, spacing 2 and
        // direction 1 they appear at 8, 10 and 12, one every timeInit2Stone seconds.
        float xStartPos = stoneUpPos.position.x - distance2Stone * direction;

        for (int i = 0; i < 3; i++)
        {
            Vector3 pos = new Vector3(xStartPos, stoneUpPos.position.y, 0);
            GameObject stone = PoolManager.instance.ReuseNotActive(stonePrefab, pos, Quaternion.identity);

            BossBuffaloStone script = stone.GetComponent<BossBuffaloStone>();
            script.throwPos = new Vector3(xStartPos, stoneThrowPos.position.y, 0);
            script.curStone = i - 1;
            script.scaleDamge = scaleDamage;

            xStartPos += distance2Stone * direction;

            stone.SetActive(true);
            yield return new WaitForSeconds(timeInit2Stone);
        }
    }
    #endregion

    #region Out Throw
    public void OutThrow()
    {
        SetStateMoving();
        timePendingThrow = Time.time;
    }
    #endregion

    #region Check Can Throw
    void CheckCanThrow()
    {
        // Because timePendingThrow starts at 0, the first throw can come once Time.time passes
        // timeCountDownThrow.
        if (Time.time - timePendingThrow > timeCountDownThrow)
        {
            // A throw needs the player to be at least distanceThrow away.
            if (distanceThrow <= GetDistanceToPlayer().magnitude)
            {
                if (isRage)
                {
                    // The integer overload of Random.Range excludes the upper bound and gives 1 or
                    // 2, an even split between throw and skill.
                    int rand = Random.Range(1, 3);

                    if (rand == 1)
                    {
                        SetStateThrow();
                    }
                    else
                    {
                        SetStateSkill();
                    }
                }                
                else
                {
                    SetStateThrow();
                }
                    
                
            }
        }
    }
    #endregion


    #region Set State Stun
    public void SetStateStun(float timeStun)
    {
        bossState = BuffaloState.Stun;
        PlayAnimation("Stun");
        StartCoroutine(StartStun(timeStun));
    }

    IEnumerator StartStun(float timeStun)
    {
        yield return new WaitForSeconds(timeStun);
        SetStateIdle();
    }
    #endregion


    #region Shaking
    void ShakeStartSkill()
    {
        StartCoroutine(CameraShake.instance.ShakeBuf(shakeTimeStart));
    }

    public void Shake(float time)
    {
        StartCoroutine(CameraShake.instance.Shake(time));
    }
    #endregion


    #region Audio
    void AudioAttack()
    {
        SoundManager.instance.BufPlayAttack(m_AudioSource);
    }

    void AudioDash()
    {
        SoundManager.instance.BufPlayDash(m_AudioSource);
    }

    void AudioStartMagic()
    {
        SoundManager.instance.BufPlayStartThrow(m_AudioSource);
    }

    void AudioThrowStone()
    {
        SoundManager.instance.BufPlayThrow(m_AudioSource);
    }

    void AudioDie()
    {
        SoundManager.instance.BufPlayDie(m_AudioSource);
    }
    #endregion

    #region Play Animation
    void PlayAnimation(string name)
    {
        // Layer 0 and normalized time 0 restart the state from its first frame, even when it is
        // already playing.
        m_Animator.Play(name, 0, 0f);
    }
    #endregion

    #region Get Distance To Player
    Vector3 GetDistanceToPlayer()
    {
        // Points from the player to the boss; the sign of its x sets direction, and its length is
        // used in every range check.
        return m_Transform.position - player.position;
    }
    #endregion

    #region Init
    void InitOnEnable()
    {
        // Rewards are truncated to whole numbers: a coinReward of 10 with scaleCoin 1.25 gives 12.
        Entity entity = GetComponent<Entity>();
        coinReward = (int)(data.coinReward * entity.scaleCoin);
        soulReward = (int)(data.soulReward * entity.scaleSoul);
        scaleDamage = entity.scaleDamage;
        moveSpeed = data.moveSpeed * entity.scaleSpeed;

        // A pooled boss comes back from Death: idle, tagged as an enemy again and out of rage.
        SetStateIdle();
        gameObject.tag = "Enemy";
        isRage = false;

        // A new property block is made on each enable, orgColor is taken from the current
        // fillPhaseColor, and a flash runs.
        block = new MaterialPropertyBlock();
        orgColor = fillPhaseColor;
        StartCoroutine(ChangeColorIE());
    }

    /// <summary>
    /// Unity runs Start after the first OnEnable, so on the first activation InitOnEnable has
    /// already set moveSpeed, which the velocity vectors below are built from.
    /// </summary>
    void InitStart()
    {
        player = PlayerController.instance;


        dashSpeed = data.dashSpeed;
        attackRange = data.attackRange;
        curAttackRange = attackRange;
        distance2Stone = data.distance2Stone;
        timeInit2Stone = data.timeInit2Stone;

        minTimeAttackPending = data.minTimeAttackPending;
        maxTimeAttackPending = data.maxTimeAttackPending;
        timeCountDownThrow = data.timeCountDownThrow;
        scaleDistanceThrow = data.scaleDistanceThrow;

        rightBorder = GamePlayManager.instance.rightBorderCam;
        leftBorder = GamePlayManager.instance.leftBorderCam;

        // Example: borders 20 apart with scaleDistanceThrow 4 give 5; a scale of 0 gives infinity,
        // so no throw is ever chosen.
        distanceThrow = (rightBorder.position - leftBorder.position).magnitude / scaleDistanceThrow;

        velocityMoveRight = Vector3.right * moveSpeed;
        velocityMoveLeft = Vector3.left * moveSpeed;

        orgScaleSlash = slashEffect.localScale;
    }

    void CacheComponent()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        m_Sprite = GetComponent<MeshRenderer>();
        m_AudioSource = GetComponent<AudioSource>();
        m_Mat = GetComponent<Renderer>();
        // The shader property ID of _Black is cached once for the flash color calls.
        fillPhase = Shader.PropertyToID("_Black");
        m_Transform = transform;
    }

    #endregion
}
