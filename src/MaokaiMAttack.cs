using UnityEngine;

/// <summary>
/// Damage is read once in Start, so it uses the parent's scaleDamage as it stood on the first
/// activation.
/// </summary>
public class MaokaiMAttack : EnemySkeletonAttack
{
    void Start()
    {
        MaokaiMController control = transform.parent.GetComponent<MaokaiMController>();
        damage = control.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}
