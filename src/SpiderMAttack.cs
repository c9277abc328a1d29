using UnityEngine;

/// <summary>
/// Damage is read once in Start, using the parent's scaleDamage from its first activation.
/// </summary>
public class SpiderMAttack : EnemySkeletonAttack
{
    void Start()
    {
        EnemySkeletonController control = transform.parent.GetComponent<EnemySkeletonController>();
        damage = control.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }
    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
