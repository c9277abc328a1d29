/*
 * Ranged skeleton that keeps its distance. In Idle or Move, being within distanceMoveBack switches
 * it to MoveBack, and it runs in the direction given by the sign of direction until
 * CheckAttackWhenMoveBack returns it to Idle. Each SetStateAttack increments curAttack and picks
 * Attack1 or Attack2 at random. StartAttack fires a pooled magic bolt on counts 1 to 3; on count 4
 * it places a fire skill at the player's x and resets the count. Init copies both distances from
 * data and scaleDamage from the Entity.
 */
using UnityEngine;

public class Enemy5SkeletonController : EnemySkeletonController
{
    [SerializeField] private GameObject magicAttack;
    [SerializeField] private GameObject fireSkill;
    [SerializeField] private Transform attackPos;
    [SerializeField] private Transform skillPos;
    private float scaleDamage;

    float distanceMoveBack;
    float distanceStopMoveBack;
    int curAttack;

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

        if(enemyState.In(new EnemyState[] { EnemyState.Move, EnemyState.Idle}))
        {
            CheckMoveBack();
            CheckAttackPlayer();
        }

        // Checked again because CheckMoveBack may have switched to MoveBack, so facing is only
        // reset while still idle or moving.
        if (enemyState.In(new EnemyState[] { EnemyState.Move, EnemyState.Idle }))
        {
            SetDirection();
        }
    }

    void CheckMoveBack()
    {
        if (GetDistanceToPlayer().magnitude <= distanceMoveBack)
        {
            enemyState = EnemyState.MoveBack;
            // With direction exactly 0, the rotation and moveState keep their previous values.
            if (direction < 0)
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
        if ((player.moveState != moveState && dis >= distanceMoveBack) || dis >= distanceStopMoveBack)
        {
            SetStateIdle();
        }
    }
    protected override void SetStateAttack()
    {
        curAttack++;
        enemyState = EnemyState.Attack;
        SetDirection();
        // The integer Random.Range excludes its upper bound, so r is 1 or 2.
        int r = Random.Range(1, 3);
        PlayAnimation("Attack" + r);
    }

    public void StartAttack()
    {
        if(curAttack < 4)
        {
            GameObject magic = PoolManager.instance.ReuseNotActive(magicAttack, attackPos.position, attackPos.rotation);
            // Set before SetActive because the bolt's OnEnable reads scaleDamage.
            magic.GetComponent<Enemy5SkeletonAttack>().scaleDamage = scaleDamage;
            magic.SetActive(true);
        }
        else if(curAttack == 4)
        {
            // Placed at the player's x and at the height of skillPos, so the skill lands under the
            // player.
            GameObject skill = PoolManager.instance.ReuseNotActive(fireSkill, new Vector2(PlayerController.instance.position.x, skillPos.position.y), attackPos.rotation);
            skill.GetComponent<Enemy5SkeletonSkill>().scaleDamage = scaleDamage;
            skill.SetActive(true);
            // Reset here, so the next SetStateAttack starts a new cycle at 1.
            curAttack = 0;
        }
    }
    protected override void Init()
    {
        base.Init();
        curAttack = 0;
        distanceMoveBack = data.distanceMoveBack;
        distanceStopMoveBack = data.distanceStopMoveBack;
        scaleDamage = GetComponent<Entity>().scaleDamage;
    }
}
