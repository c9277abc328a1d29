/*
 * Pooled projectile that flies along its spawn rotation's right axis. When it touches a
 * Player-tagged collider, it passes its damage and a binding time to PlayerManager.DamagedBySilk
 * and then calls Destroy. If it hits nothing, it calls Destroy after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderMSilk : PoolObject
{
    [SerializeField] EnemySkeleton data;

    float silkSpeed;
    [SerializeField] float silkDmg;
    float timeBindingPlayer;

    public float scaleDamage;

    Rigidbody ri;
    
    private void Awake()
    {
        // Speed and binding time are read once, while damage is recomputed on each enable because
        // scaleDamage is set per shot.
        silkSpeed = data.silkSpeed;
        timeBindingPlayer = data.timeBindingPlayer;
        ri = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        // E.g. base damage 20 with scaleDamage 1.5 gives a silk damage of 30.
        silkDmg = data.damage * scaleDamage;
        ri.velocity = transform.right * silkSpeed;


        // Velocity is set from the spawn rotation before this flip, so changing the sprite's
        // rotation afterwards does not alter the flight path.
        if(transform.right.x == 1)
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);

        }

        StartCoroutine(DestroyAttack());
    }

    IEnumerator DestroyAttack()
    {
        yield return new WaitForSeconds(4);
        Destroy();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            var pm = col.GetComponent<PlayerManager>();
            pm.DamagedBySilk(silkDmg, timeBindingPlayer);

            Destroy();
        }
    }
}
