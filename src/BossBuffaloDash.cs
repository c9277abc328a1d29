/*
 * Trigger on the buffalo's dash hitbox. Hitting the player deals dash damage; hitting a boss stone
 * stuns the buffalo for timeStun and hides that stone. Either hit shakes the camera for 0.1 s.
 */
using UnityEngine;

public class BossBuffaloDash : MonoBehaviour
{
    //buffalo data
    float dmgDash, timeStun;
    BossBuffaloController control;

    void Start()
    {
        control = transform.parent.GetComponent<BossBuffaloController>();
        // Damage is computed once, in Start.
        dmgDash = control.data.dmgDash * transform.parent.GetComponent<Entity>().scaleDamage;
        timeStun = control.data.timeStun;
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerManager p = col.GetComponent<PlayerManager>();

            p.DamagedByDashBoss(dmgDash);
            control.Shake(0.1f);

        }

        if (col.gameObject.tag == "BossStone")
        {

            control.SetStateStun(timeStun);
            control.Shake(0.1f);
            col.gameObject.SetActive(false);
        }
    }

}
