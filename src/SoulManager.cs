/*
 * Moves a soul effect from where it was enabled, along a curve, to the player, then returns it to
 * the pool. OnEnable resets the path, FixedUpdate advances it, and once it arrives a delayed
 * coroutine deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoulManager : PoolObject
{
    [SerializeField]
    private float speedSoul;

    Transform m_Transform;
    Vector3 p0, p1, offset = new Vector3(0, 1, 0);
    float time;
    bool check = true;
    [SerializeField]
    private float timeDestroy;

    private void Awake()
    {
        m_Transform = transform;

        GetComponent<ParticleSystem>().Play();
    }

    private void OnEnable()
    {
        p0 = m_Transform.position;
        p1 = p0 + new Vector3(0, 10, 0);
        time = 0;
        check = true;
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, deltaTime is the fixed step: with speedSoul 1 and a step of 0.02,
        // the path takes 50 steps, or one second.
        time += speedSoul * Time.deltaTime;

        if (time > 1)
        {
            time = 1;
        }

        // This is a quadratic curve whose end follows the player and whose control point sits 10
        // units above the start; at t 0.5 the point is 0.25 p0 + 0.5 p1 + 0.25 p2.
        m_Transform.position = CalculateBezierPoint(time, p0, p1, PlayerController.instance.position + offset);

        if (check && time == 1)
        {
            check = false;
            StartCoroutine(DestroySoul());
        }
    }

    IEnumerator DestroySoul()
    {
        yield return new WaitForSeconds(timeDestroy);

        Destroy();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
        }
    }

    Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;

        Vector3 p = uu * p0;
        p += 2 * u * t * p1;
        p += tt * p2;

        return p;
    }
}
