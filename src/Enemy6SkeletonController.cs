/*
 * Archer skeleton that keeps its distance. In Idle or Move it faces the player. Within
 * distanceMoveBack it switches to MoveBack and runs in the direction given by the sign of
 * direction until the player is at least distanceStopMoveBack away, or at least distanceMoveBack
 * away with a different moveState; then it goes Idle. Attacks play one Attack animation, and
 * StartAttack spawns a pooled arrow at arrowPos tilted 20 degrees, mirrored by which side of the
 * player it is on. Init copies both distances from data and scaleDamage from the Entity.
 */
using UnityEngine;

public class Enemy6SkeletonController : EnemySkeletonController
{
    [SerializeField] private GameObject arrowPrefab;
    [SerializeField] private Transform arrowPos;
    [SerializeField] private AudioSource m_AudioSource;

    float distanceMoveBack;
    float distanceStopMoveBack;

    int curAttack;
    float scaleDamage;

   

    protected override void UpdateEnemy()
    {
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
            case EnemyState.MoveBack:
                MoveBack();
                CheckAttackWhenMoveBack();
                break;
        }

        // Facing is set before CheckMoveBack, which then sets its own rotation when it starts a
        // retreat.
        if (enemyState.In(new EnemyState[] { EnemyState.Move, EnemyState.Idle }))
        {
            SetDirection();
        }

        if (enemyState.In(new EnemyState[] { EnemyState.Move, EnemyState.Idle }))
        {
            CheckMoveBack();
            CheckAttackPlayer();
        }
    }
    void CheckMoveBack()
    {
        if(GetDistanceToPlayer().magnitude <= distanceMoveBack)
        {
            enemyState = EnemyState.MoveBack;
            // With direction exactly 0, the rotation and moveState keep their previous values.
            if(direction < 0)
            {
                m_Transform.eulerAngles = Vector3.zero;
                moveState = MoveState.Left;
            }
            else if (direction > 0)
            {
                m_Transform.eulerAngles = new Vector3(0, 180, 0);
                moveState = MoveState.Right;
            }
            PlayAnimation("Move");
        }
    }
    void MoveBack()
    {
        switch (moveState)
        {
            case MoveState.Right:
                m_Rigidbody.velocity = velocityRight;
                break;
            case MoveState.Left:
                m_Rigidbody.velocity = velocityLeft;
                break;
        }
    }
    void CheckAttackWhenMoveBack()
    {
        float dis = GetDistanceToPlayer().magnitude;
        // Example: with distanceMoveBack 3 and distanceStopMoveBack 6, at 4 units it stops if the
        // player's moveState differs from its own; if they match, it keeps running until 6 units.
        if((player.moveState != moveState && dis >= distanceMoveBack) || dis >= distanceStopMoveBack)
        {
            SetStateIdle();
        }
    }
    protected override void SetStateAttack()
    {
        enemyState = EnemyState.Attack;
        PlayAnimation("Attack");
    }

    public void StartAttack()
    {
        // Negative means the archer is left of the player, so the arrow keeps its default y
        // rotation; otherwise it is turned 180 degrees.
        float direction = (m_Transform.position - PlayerController.instance.position).normalized.x;
        if (direction < 0)
        {
            GameObject obj = PoolManager.instance.ReuseNotActive(arrowPrefab, arrowPos.position, Quaternion.Euler(0, 0, 20));
            // Set before SetActive because the arrow's OnEnable reads scaleDamage when it computes
            // damage.
            obj.GetComponent<Enemy6SkeletonAttack>().scaleDamage = scaleDamage;
            obj.SetActive(true);
        }
        else
        {
            GameObject obj = PoolManager.instance.ReuseNotActive(arrowPrefab, arrowPos.position, Quaternion.Euler(0, 180, 20));
            obj.GetComponent<Enemy6SkeletonAttack>().scaleDamage = scaleDamage;
            obj.SetActive(true);
        }
    }

    void AudioArrow()
    {
        SoundManager.instance.EnemyPlayArrow(m_AudioSource);
    }

    protected override void Init()
    {
        base.Init();
        distanceMoveBack = data.distanceMoveBack;
        distanceStopMoveBack = data.distanceStopMoveBack;
        scaleDamage = GetComponent<Entity>().scaleDamage;
    }
}
