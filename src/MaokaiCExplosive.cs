/*
 * On enable, damage is data damage from the parent MaokaiCController times the parent Entity's
 * scaleDamage, and AttackPlayer deals that amount unchanged.
 */
using UnityEngine;

public class MaokaiCExplosive : EnemySkeletonAttack
{
    void OnEnable()
    {
        MaokaiCController control = transform.parent.GetComponent<MaokaiCController>();
        damage = control.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }
    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
