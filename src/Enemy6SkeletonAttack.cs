/*
 * Pooled arrow. On enable an impulse of data.forceArrow launches it, with x mirrored when the
 * arrow is to the right of the player, and physics then carries it in an arc. Each frame its z
 * angle follows its velocity so it points along its path. It returns to the pool on touching the
 * Player, who takes data damage times scaleDamage, or the Ground.
 */
using UnityEngine;

public class Enemy6SkeletonAttack : PoolObject
{
    [SerializeField] private EnemySkeleton data;

    private Vector3 forceArrow;
    [SerializeField] private float damage;
    public float scaleDamage;

    private Transform m_Transform;
    private Rigidbody m_Rigidbody;
    private float yAngel;
    void Awake()
    {
        forceArrow = data.forceArrow;
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Transform = transform;
    }

    void OnEnable()
    {
        damage = data.damage * scaleDamage;
        float direction = (m_Transform.position - PlayerController.instance.position).normalized.x;
        // Cleared so a reused arrow starts from rest before the impulse is added.
        m_Rigidbody.velocity = Vector3.zero;
        if (direction < 0)
        {
            m_Rigidbody.AddForce(forceArrow, ForceMode.Impulse);
            yAngel = 0;
        }
        else
        {
            m_Rigidbody.AddForce(new Vector3(-forceArrow.x, forceArrow.y, 0), ForceMode.Impulse);
            yAngel = 180;
        }
    }

    void Update()
    {
        // Skipped when horizontal speed is 0, since the angle below divides by it.
        if (m_Rigidbody.velocity.x != 0)
        {
            // Example: velocity (4, -4) gives atan(-1) = -45 degrees, found by dividing radians by
            // Deg2Rad. Abs keeps the angle on the same side because yAngel already mirrors the
            // arrow.
            float angleZ = Mathf.Atan(m_Rigidbody.velocity.y / Mathf.Abs(m_Rigidbody.velocity.x)) / Mathf.Deg2Rad;
            m_Transform.localEulerAngles = new Vector3(0, yAngel, angleZ);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerManager play = col.GetComponent<PlayerManager>();
            play.DamagedByAttack(damage);
            Destroy();
        }
        else if(col.gameObject.tag == "Ground")
        {
            Destroy();
        }
    }  
}
