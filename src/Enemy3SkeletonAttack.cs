/*
 * Hitbox whose damage is set on enable from data damage times the parent Entity's scaleDamage, and
 * is doubled once the parent controller's curAttack counter reaches 4 or more.
 */
using UnityEngine;

public class Enemy3SkeletonAttack : EnemySkeletonAttack
{
    private Enemy3SkeletonController control;
    void OnEnable()
    {
        control = transform.parent.GetComponent<Enemy3SkeletonController>();
        damage = control.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        if (control.curAttack < 4)
        {
            player.DamagedByAttack(damage);
        }
        else
        {
            player.DamagedByAttack(damage * 2);
        }
    }
}
