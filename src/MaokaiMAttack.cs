using UnityEngine;

/// <summary>
/// Damage is read on every enable, so it follows the parent's scaleDamage of the current wave.
/// </summary>
public class MaokaiMAttack : EnemySkeletonAttack
{
    void OnEnable()
    {
        MaokaiMController control = transform.parent.GetComponent<MaokaiMController>();
        damage = control.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
