using UnityEngine;

/// <summary>
/// Hitbox for normal attacks. The parent must hold BossBuffaloController and Entity. Damage is
/// read on every enable.
/// </summary>
public class BossBuffaloAttack : MonoBehaviour
{
    //buffalo data
    float damage;

    void OnEnable()
    {

        damage = transform.parent.GetComponent<BossBuffaloController>().data.dmgBase * transform.parent.GetComponent<Entity>().scaleDamage;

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
