/*
 * Spider enemy that starts each enable in Borning; its first Ground contact switches it to Idle.
 * Landing while in KnockDown switches it to KnockUp and plays that animation, and any other state
 * ignores Ground contact. It uses a single Attack animation. Its facing turns 180 degrees around y
 * when direction is positive and resets when it is negative.
 */
using UnityEngine;

public class SpiderCController : EnemySkeletonController
{
    protected override void SetStateAttack()
    {
        enemyState = EnemyState.Attack;
        PlayAnimation("Attack");
    }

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

    protected override void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            if (enemyState == EnemyState.KnockDown)
            {
                enemyState = EnemyState.KnockUp;
                PlayAnimation("KnockUp");
            }
            else if (enemyState == EnemyState.Borning)
            {
                enemyState = EnemyState.Idle;
                PlayAnimation("Idle");
            }
        }
    }

    protected override void Init()
    {
        base.Init();
        // Set after base.Init so it replaces whatever state the base chose, leaving the spider
        // inactive until it lands.
        enemyState = EnemyState.Borning;
    }
}
