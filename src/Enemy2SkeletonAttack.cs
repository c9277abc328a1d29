/*
 * On enable, damage is the parent controller's data damage times the parent Entity's scaleDamage,
 * and AttackPlayer deals that amount unchanged.
 */
using UnityEngine;

public class Enemy2SkeletonAttack : EnemySkeletonAttack
{
    void OnEnable()
    {
        EnemySkeletonController control = transform.parent.GetComponent<EnemySkeletonController>();
        damage = control.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
