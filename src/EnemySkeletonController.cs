using System.Collections;
using UnityEngine;

/// <summary>
/// Shared enemy state machine. It walks at the player and attacks within range, waiting a random
/// time between attacks. Attacks stagger it, skills knock it down, and on death it drops its
/// rewards and returns to the pool.
/// </summary>
public class EnemySkeletonController : PoolObject
{
    public EnemySkeleton data;

    public EnemyState enemyState;
    public MoveState moveState;

    protected float moveSpeed, attackRange, curAttackRange, minTimeAttackPending, maxTimeAttackPending;

    protected Vector3 velocityLeft, velocityRight;

    protected bool canAttack = true;
    protected bool isNearPlayer;
    protected float direction;

    protected int coinReward, soulReward;

    protected Rigidbody m_Rigidbody;
    protected Transform m_Transform;
    protected MeshRenderer m_Sprite;
    protected Animator m_Animator;
    protected PlayerController player;
    protected Entity entity;

    //fill phase color content
    protected Renderer m_Mat;
    protected int fillPhase;
    [SerializeField] protected Color fillPhaseColor;
    protected Color orgColor;
    protected MaterialPropertyBlock block;

    void Awake()
    {
        CacheComponent();
    }

    /// <summary>
    /// Runs on every spawn, because the object is pooled.
    /// </summary>
    void OnEnable()
    {
        Init();
    }

    void Update()
    {
        UpdateEnemy();
    }

    #region Update Enemy
    protected virtual void UpdateEnemy()
    {
        // Enemy minus player: positive means the player is on the left.
        direction = GetDistanceToPlayer().normalized.x;

        switch (enemyState)
        {
            case EnemyState.Idle:
                if (!isNearPlayer)
                {
                    SetStateMoving();
                }
                break;

            case EnemyState.Move:
                Moving();
                break;
        }

        if (enemyState.In(EnemyState.Move, EnemyState.Idle))
        {
            SetDirection();
            CheckAttackPlayer();
        }
    }
    #endregion

    #region Set State Idle
    protected void SetStateIdle()
    {
        enemyState = EnemyState.Idle;
        PlayAnimation("Idle");
    }
    #endregion

    #region Set State Moving
    protected void SetStateMoving()
    {
        enemyState = EnemyState.Move;
        PlayAnimation("Move");
    }
    #endregion

    #region Moving
    protected void Moving()
    {
        if (direction > 0)
        {
            moveState = MoveState.Left;
            m_Rigidbody.velocity = velocityLeft;
        }
        else if (direction < 0)
        {
            moveState = MoveState.Right;
            m_Rigidbody.velocity = velocityRight;
        }
    }
    #endregion

    #region Set Direction
    protected virtual void SetDirection()
    {
        // Player on the right: turn 180 degrees about Y. Zero rotation faces left.
        if (direction < 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (direction > 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }
    #endregion

    #region Attack
    protected virtual void SetStateAttack()
    {
        enemyState = EnemyState.Attack;
        PlayAnimation("Attack");
    }

    protected void CheckAttackPlayer()
    {
        if (GetDistanceToPlayer().magnitude <= curAttackRange)
        {
            isNearPlayer = true;

            // From Move it attacks at once. From Idle it waits for the CanNextAttack cooldown.
            if (enemyState == EnemyState.Move || (enemyState == EnemyState.Idle && canAttack))
            {
                SetStateAttack();
            }
        }
        else
        {
            isNearPlayer = false;
        }
    }

    /// <summary>
    /// Called from the end of the attack animation.
    /// </summary>
    public virtual void OutAttack()
    {
        SetStateIdle();
        StartCoroutine(CanNextAttack());
    }

    IEnumerator CanNextAttack()
    {
        canAttack = false;
        float randomTime = Random.Range(minTimeAttackPending, maxTimeAttackPending);
        yield return new WaitForSeconds(randomTime);
        canAttack = true;
    }
    #endregion

    #region Damaged
    public virtual void DamagedByAttack()
    {
        SetStateBehit();
    }

    public virtual void DamagedBySkill(bool isSkill2)
    {
        if (!enemyState.In(EnemyState.KnockDown, EnemyState.KnockUp))
        {
            SetStateKnockDown(isSkill2);
        }
    }

    protected void SetStateBehit()
    {
        enemyState = EnemyState.Behit;
        PlayAnimation("Behit");
    }

    /// <summary>
    /// Thrown up and away from the player; skill 2 throws half as far again. Landing on the ground
    /// turns it into KnockUp.
    /// </summary>
    protected virtual void SetStateKnockDown(bool isSkill2)
    {
        enemyState = EnemyState.KnockDown;
        PlayAnimation("KnockDown");

        float side = GetDistanceToPlayer().x >= 0 ? 1 : -1;
        float scale = isSkill2 ? 1.5f : 1f;
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.AddForce(new Vector3(data.forceKnockDown.x * side, data.forceKnockDown.y, 0) * scale, ForceMode.Impulse);
    }

    protected virtual void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground" && enemyState == EnemyState.KnockDown)
        {
            enemyState = EnemyState.KnockUp;
            PlayAnimation("KnockUp");
        }
    }
    #endregion

    #region Out Animation To Move State
    /// <summary>
    /// Called from the end of the stagger and knock-up animations.
    /// </summary>
    public virtual void OutAnimToMoveState()
    {
        SetStateMoving();
    }
    #endregion

    #region ChangeToColor
    public void ChangeColor()
    {
        PoolManager.instance.ReuseHitSlash(m_Transform.position);
        StartCoroutine(ChangeColorIE());
    }

    /// <summary>
    /// Flashes the fill colour, then fades each channel toward black by 0.06 per 0.02 s tick.
    /// </summary>
    public IEnumerator ChangeColorIE()
    {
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
                // fillPhaseColor is the working value, so it is restored for the next flash.
                fillPhaseColor = orgColor;
                break;
            }
        }
    }
    #endregion

    #region Death
    public void Death()
    {
        // Death state also stops the manager from applying further damage.
        enemyState = EnemyState.Death;
        gameObject.tag = "Untagged";

        StartCoroutine(AnimLedDeath());
        GamePlayManager.instance.EnemyDeath(m_Rigidbody.position, coinReward, soulReward);
        GamePlayManager.instance.IncToTalKillWave(entity.isBorn);

        PlayAnimation("Death");
    }

    IEnumerator AnimLedDeath()
    {
        yield return new WaitForSeconds(2f);
        // Six toggles end in the renderer's starting state, ready for the next spawn.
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

    #region Play Animation
    protected void PlayAnimation(string name)
    {
        m_Animator.Play(name, 0, 0f);
    }
    #endregion

    #region Get Distance To Player
    protected Vector3 GetDistanceToPlayer()
    {
        // Vector from player to enemy.
        return m_Transform.position - player.position;
    }
    #endregion

    #region Init
    protected virtual void Init()
    {
        player = PlayerController.instance;
        entity = GetComponent<Entity>();

        // Rewards truncate to int: 7 x 1.5 gives 10.
        coinReward = (int)(data.coinReward * entity.scaleCoin);
        soulReward = (int)(data.soulReward * entity.scaleSoul);
        moveSpeed = data.moveSpeed * entity.scaleSpeed;
        velocityRight = Vector3.right * moveSpeed;
        velocityLeft = Vector3.left * moveSpeed;

        attackRange = data.attackRange;
        curAttackRange = attackRange;
        minTimeAttackPending = data.minTimeAttackPending;
        maxTimeAttackPending = data.maxTimeAttackPending;

        canAttack = true;
        isNearPlayer = false;
        gameObject.tag = "Enemy";
        SetStateIdle();

        block = new MaterialPropertyBlock();
        // Must capture the original before the fade below starts changing fillPhaseColor.
        orgColor = fillPhaseColor;
        StartCoroutine(ChangeColorIE());
    }

    void CacheComponent()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        m_Sprite = GetComponent<MeshRenderer>();
        m_Mat = GetComponent<Renderer>();
        // Cached id avoids a string lookup on every SetColor.
        fillPhase = Shader.PropertyToID("_Black");
        m_Transform = transform;
    }
    #endregion
}
