/*
 * Attack hitbox for the Hecarim boss: on each enable it sets its damage to dmgBase times the
 * parent Entity's scaleDamage, and it deals that damage to any Player-tagged collider entering the
 * trigger.
 */
using UnityEngine;

public class BossHecarimAttack : MonoBehaviour
{
    //hecarim data
    [SerializeField] float damage;

    void OnEnable()
    {
        BossHecarimController control = transform.parent.GetComponent<BossHecarimController>();
        damage = control.data.dmgBase * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerManager p = col.GetComponent<PlayerManager>();

            p.DamagedByAttackBoss(damage);
        }
    }
}
