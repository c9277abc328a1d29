using UnityEngine;

/// <summary>
/// Skill hitbox. Damage is dmgSkill times the parent Entity.scaleDamage, read on every enable.
/// </summary>
public class BossBuffaloSkill : MonoBehaviour
{
    //buffalo data
    float dmgSkill;

    private void OnEnable()
    {

        dmgSkill = transform.parent.GetComponent<BossBuffaloController>().data.dmgSkill * transform.parent.GetComponent<Entity>().scaleDamage;

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerManager p = col.GetComponent<PlayerManager>();

            p.DamagedBySkillBoss(dmgSkill);
        }


    }
}
