/*
 * Forwards hits from this trigger collider to enemies, passing the damage PlayerManager computes.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    PlayerManager manager;

    void Start()
    {
        manager = PlayerManager.instance;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            IEnemyDamagedByAttack setDamaged = col.gameObject.GetComponent<IEnemyDamagedByAttack>();
            // Throws if an Enemy-tagged object lacks an IEnemyDamagedByAttack component.
            setDamaged.DamagedByAttack(manager.CaculateDamageAttack());
        }
    }
}
