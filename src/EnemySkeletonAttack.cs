using UnityEngine;

/// <summary>
/// Base of the enemy hitboxes: a trigger that hands the player it touches to AttackPlayer.
/// </summary>
public abstract class EnemySkeletonAttack : MonoBehaviour
{
    protected float damage;

    protected abstract void AttackPlayer(PlayerManager player);

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            AttackPlayer(col.GetComponent<PlayerManager>());
        }
    }
}
