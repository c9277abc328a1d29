/*
 * Pooled bomb enemy. On each enable, Init sets the state to Throwing and starts a colour flash.
 * The first Ground contact bounces it up by forceJump and sets Jumping, and the next Ground
 * contact turns it toward the player and starts Move. While moving, it closes on the player
 * through its rigidbody; within attackRange it enters Death and plays Explosive. Explosion plays
 * sound and particles, hides the mesh, counts the kill and returns the object to the pool one
 * second later. MaokaiCManager calls SetStateExplosion and ChangeColor when it takes damage.
 */
using System.Collections;
using UnityEngine;

public class MaokaiCController : PoolObject
{
    public EnemySkeleton data;
    // Status
    private float moveSpeed;
    private float attackRange;
    private float forceJump;

    public EnemyState enemyState;

    // Effect
    [SerializeField] private ParticleSystem explosion;

    // Component
    private Rigidbody m_Rigidbody;
    private Transform m_Transform;
    private Animator m_Animator;
    private MeshRenderer m_Mesh;
    private AudioSource m_AudioSource;

    private PlayerController player;
    private Renderer m_Mat;
    private int fillPhase;
    [SerializeField] private Color fillPhaseColor;
    private Color orgColor;
    private MaterialPropertyBlock block;


    void Awake()
    {
        CacheComponent();
    }

    void OnEnable()
    {
        // Init runs first because SetDirection reads player, which Init assigns.
        Init();
        SetDirection();
    }

    void Update()
    {
        if (enemyState == EnemyState.Move)
        {
            Moving();
            CheckAttackPlayer();
        }
    }

    void SetStateMoving()
    {
        enemyState = EnemyState.Move;
        PlayAnimation("Move");
    }
    void Moving()
    {
        // The step is capped at moveSpeed times the frame time; for example, speed 2 at 50 frames
        // per second moves at most 0.04 per frame. Vector2 drops z, so the rigidbody is placed at
        // z 0.
        Vector2 pos = Vector2.MoveTowards(m_Rigidbody.position, player.position, moveSpeed * Time.deltaTime);
        m_Rigidbody.MovePosition(pos);
    }

    void SetDirection()
    {
        float direction = GetDistanceToPlayer().normalized.x;
        // Positive x means it is right of the player and is turned 180 degrees; exactly 0 leaves
        // the rotation unchanged.
        if (direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }
    void CheckAttackPlayer()
    {
        if (GetDistanceToPlayer().magnitude <= attackRange)
        {
            SetStateExplosion();
        }
    }

    public void ChangeColor()
    {
        PoolManager.instance.ReuseHitSlash(m_Transform.position);
        StartCoroutine(ChangeColorIE());
    }
    /// <summary>
    /// Sets the flash colour, then every 0.02 seconds moves each channel 0.06 toward 0, and stops
    /// once all three reach 0, restoring fillPhaseColor from orgColor. Example: a channel at 1.0
    /// needs 17 steps, about 0.34 seconds.
    /// </summary>
    public IEnumerator ChangeColorIE()
    {
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);
        while (true)
        {
            fillPhaseColor = new Color(
        Mathf.MoveTowards(fillPhaseColor.r, 0, 0.06f),
        Mathf.MoveTowards(fillPhaseColor.g, 0, 0.06f),
        Mathf.MoveTowards(fillPhaseColor.b, 0, 0.06f));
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

    public void SetStateExplosion()
    {
        // Death stops movement in Update and makes MaokaiCManager ignore further damage.
        enemyState = EnemyState.Death;
        PlayAnimation("Explosive");
    }

    public void Explosion()
    {
        SoundManager.instance.EnemyPlayExplosion(m_AudioSource);
        explosion.Play();
        m_Mesh.enabled = false;
        // Passes the Entity's isBorn flag to the wave kill counter.
        GamePlayManager.instance.IncToTalKillWave(GetComponent<Entity>().isBorn);
        StartCoroutine(DestroyExplosion());
    }

    IEnumerator DestroyExplosion()
    {

        yield return new WaitForSeconds(1);
        // Re-enabled before returning to the pool so the next reuse is visible.
        m_Mesh.enabled = true;
        Destroy();
    }

    void PlayAnimation(string name)
    {
        m_Animator.Play(name, 0, 0);
    }

    Vector3 GetDistanceToPlayer()
    {
        return m_Transform.position - player.position;
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            // Throwing and Jumping are the only states that react to Ground contact; any other
            // state ignores it.
            if (enemyState == EnemyState.Throwing)
            {
                enemyState = EnemyState.Jumping;
                m_Rigidbody.AddForce(new Vector2(0, forceJump), ForceMode.Impulse);
            }
            else if (enemyState == EnemyState.Jumping)
            {
                SetDirection();
                SetStateMoving();
            }
        }
    }

    void Init()
    {
        player = PlayerController.instance;
        moveSpeed = data.moveSpeed * GetComponent<Entity>().scaleSpeed;
        attackRange = data.attackRange;
        forceJump = data.forceJump;
        // Every enable starts in Throwing, which Update ignores, so the enemy does not move until
        // after its bounce.
        enemyState = EnemyState.Throwing;
        m_Mat = GetComponent<Renderer>();
        block = new MaterialPropertyBlock();
        // The colour taken at this moment is what each flash restores afterwards.
        orgColor = fillPhaseColor;
        fillPhase = Shader.PropertyToID("_Black");
        StartCoroutine(ChangeColorIE());
    }

    void CacheComponent()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        m_Mesh = GetComponent<MeshRenderer>();
        m_AudioSource = GetComponent<AudioSource>();
        m_Transform = transform;
    }
}
