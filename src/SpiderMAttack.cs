using UnityEngine;

/// <summary>
/// Damage is read on every enable, using the parent's scaleDamage of the current wave.
/// </summary>
public class SpiderMAttack : EnemySkeletonAttack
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
