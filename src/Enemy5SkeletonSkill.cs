/*
 * Pooled fire skill that does not move. On enable its velocity is cleared and damage is data
 * damage times scaleDamage. It returns to the pool after 2 seconds, or on hitting the Player, who
 * takes twice that damage through DamagedBySkill.
 */
using System.Collections;
using UnityEngine;

public class Enemy5SkeletonSkill : PoolObject
{
    [SerializeField] private EnemySkeleton data;

    public float damage;
    public float scaleDamage;

    private Rigidbody ri;

    void Awake()
    {
        ri = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        ri.velocity = Vector3.zero;
        damage = data.damage * scaleDamage;
        StartCoroutine(DestroySkill());
    }

    IEnumerator DestroySkill()
    {
        yield return new WaitForSeconds(2f);
        Destroy();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerManager play = col.GetComponent<PlayerManager>();
            play.DamagedBySkill(damage * 2);
            Destroy();
        }
    }
}
