/*
 * Large enemy that throws out child enemies on a timer. While Idle or Move, once more than
 * timeThrow seconds have passed since timePendingThrow, it faces the player and plays Throw, with
 * forceThrow mirrored toward them. StartThrowingMaokaiChild then spawns the pooled child at
 * throwPos, copies this enemy's Entity scales onto it, activates it and pushes it. OutThrow
 * returns to Move and restarts the timer. Plain attacks cause no reaction, skills knock it down
 * unless it is in KnockUp or Throwing, and collisions are ignored.
 */
using UnityEngine;

public class MaokaiMController : EnemySkeletonController
{
    [SerializeField] private GameObject maokaiChild;
    [SerializeField] private Transform throwPos;

    private float timeThrow;
    private Vector3 forceThrow;    
    private float timePendingThrow;

    private float scaleDamage;
    private float scaleArmor;
    private float scaleHP;
    private float scaleSpeed;
    private float scaleCoin;
    private float scaleSoul;

    private Vector3 forceThrowTemp;

    protected override void SetDirection()
    {
        direction = GetDistanceToPlayer().normalized.x;
        if (direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }
    protected override void UpdateEnemy()
    {
        // Nếu Maokai rảnh thì sẽ check thời gian có thể rem Maokai Child
        if (enemyState.In(new EnemyState[] { EnemyState.Idle, EnemyState.Move}))
        {
            // Throw timing is checked before the base update, so a due throw replaces Idle or Move
            // for this frame.
            CheckCanThrow();
        }
        base.UpdateEnemy();
    }

    public override void DamagedByAttack()
    {
    }

    public override void DamagedBySkill(bool isSkill2)
    {
        if (!enemyState.In(new EnemyState[] { EnemyState.KnockUp, EnemyState.Throwing }))
        {
            SetStateKnockDown(isSkill2);
        }
    }

    protected override void SetStateKnockDown(bool isSkill2)
    {
        base.SetStateKnockDown(isSkill2);
        // Overrides the state set by the base call, so DamagedBySkill ignores further skills while
        // it stays in KnockUp.
        enemyState = EnemyState.KnockUp;
    }

    void SetStateThrowing()
    {
        enemyState = EnemyState.Throwing;
        direction = GetDistanceToPlayer().normalized.x;
        if (direction < 0)
        {
            forceThrowTemp = forceThrow;
        }
        else if (direction > 0)
        {
            // The x of the impulse is negated when the player is to the left; if direction is
            // exactly 0, the previous forceThrowTemp is kept.
            forceThrowTemp = new Vector2(-forceThrow.x, forceThrow.y);
        }
        PlayAnimation("Throw");
    }

    public void StartThrowingMaokaiChild()
    {
        GameObject obj = PoolManager.instance.ReuseNotActive(maokaiChild, throwPos.position, Quaternion.identity);

        // Scales and isBorn are written before SetActive, so reads made when the child is enabled
        // see this enemy's values.
        Entity entity = obj.GetComponent<Entity>();
        entity.scaleSpeed = scaleSpeed;
        entity.scaleHP = scaleHP;
        entity.scaleArmor = scaleArmor;
        entity.scaleDamage = scaleDamage;
        entity.scaleCoin = scaleCoin;
        entity.scaleSoul = scaleSoul;
        entity.isBorn = true;

        obj.SetActive(true);
        obj.GetComponent<Rigidbody>().AddForce(forceThrowTemp, ForceMode.Impulse);
        // Counted here because the child is an extra live enemy in the wave.
        GamePlayManager.instance.countCurEnemies++;
    }

    public void OutThrow()
    {
        SetStateMoving();
        timePendingThrow = Time.time;
    }

    void CheckCanThrow()
    {
        if (Time.time - timePendingThrow > timeThrow)
        {
            SetDirection();
            SetStateThrowing();
        }
    }

    protected override void OnCollisionEnter(Collision col)
    {
    }

    protected override void Init()
    {
        base.Init();
        timeThrow = data.timeThrow;
        forceThrow = data.forceThrow;
        forceThrowTemp = forceThrow;
        // The timer starts at enable, so the first throw waits the full timeThrow.
        timePendingThrow = Time.time;
        Entity entity = GetComponent<Entity>();
        scaleDamage = entity.scaleDamage;
        scaleArmor = entity.scaleArmor;
        scaleHP = entity.scaleHP;
        scaleSpeed = entity.scaleSpeed;
        scaleSoul = entity.scaleSoul;
        scaleCoin = entity.scaleCoin;
        // Sets up the same flash fields the base controller uses, and plays one flash on spawn.
        m_Mat = GetComponent<Renderer>();
        block = new MaterialPropertyBlock();
        orgColor = fillPhaseColor;
        fillPhase = Shader.PropertyToID("_Black");
        StartCoroutine(ChangeColorIE());
    }
}
