/*
 * Pooled magic bolt. On enable it flies along its negative local x at data.speedMagic, and it
 * returns to the pool after 2 seconds or on touching the Player, who takes data damage times
 * scaleDamage.
 */
using System.Collections;
using UnityEngine;

public class Enemy5SkeletonAttack : PoolObject
{
    [SerializeField] private EnemySkeleton data;

    private float speedMagic;
    public float damage;
    public float scaleDamage;

    private Rigidbody ri;

    void Awake()
    {
        speedMagic = data.speedMagic;
        ri = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        // scaleDamage is read here, so it must be assigned before activation, as
        // Enemy5SkeletonController.StartAttack does.
        damage = data.damage  * scaleDamage;
        ri.velocity = -transform.right * speedMagic;
        // The rotation is picked from the spawn rotation's right.x after the velocity is set, so
        // it does not change the flight direction.
        if(transform.right.x > 0)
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
        yield return new WaitForSeconds(2f);
        Destroy();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerManager play = col.GetComponent<PlayerManager>();
            play.DamagedByAttack(damage);
            Destroy();
        }
    }
}
