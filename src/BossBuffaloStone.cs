/*
 * Pooled stone that rises to throwPos, then flies toward a sampled player position and lands,
 * spinning while it moves. It hurts the player only while in flight and is destroyed on hitting
 * the player or after three sword hits. playerPos is static, so all stones share one sampled
 * target.
 */
using UnityEngine;

public class BossBuffaloStone : PoolObject
{
    public StoneState stoneState;

    [SerializeField] private Sprite[] imgStone;
    [SerializeField] private BossBuffalo data;

    [SerializeField] private float speedRotate, speedMoveUp, speedMoveThrow;

    public Vector3 throwPos;
    public int curStone;

    static Vector3 playerPos;

    Transform m_Transform;
    SpriteRenderer m_Sprite;

    float speedMove;

    float dmgStone, distance2Stone;

    Vector3 targetPos;

    private float health = 3f;
    public float scaleDamge;

    void Awake()
    {
        m_Transform = transform;
        m_Sprite    = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        // The integer overload of Random.Range excludes the length, so any index it returns is
        // valid.
        int rand = Random.Range(0, imgStone.Length);
        m_Sprite.sprite = imgStone[rand];
        curStone = 2;
        health = 3f;
        stoneState = StoneState.Up;
        speedMove = speedMoveUp;

        // scaleDamge and throwPos must be set before activation, because they are read here.
        dmgStone = data.dmgStone * scaleDamge;
        targetPos = throwPos;
        distance2Stone = data.distance2Stone;
    }

    void Update()
    {
        switch (stoneState)
        {
            case StoneState.Up:
                {
                    Rotate();
                    Move();
                }    
                break;

            case StoneState.Throw:
                {
                    Rotate();
                    Move();
                }
                break;
        }
    }

    void Rotate()
    {
        m_Transform.Rotate(0f, 0f, speedRotate * Time.deltaTime);
    }

    void Move()
    {
        m_Transform.position = Vector3.MoveTowards(m_Transform.position, targetPos, speedMove * Time.deltaTime);

        // Arrival is tested on y only; MoveTowards lands exactly on the target on its last step.
        if(m_Transform.position.y == targetPos.y)
        {
            if(stoneState == StoneState.Up)
            {
                stoneState = StoneState.Throw;
                speedMove = speedMoveThrow;
                // Stones with curStone -1 or 2 sample the player's position into the shared
                // playerPos; other stones reuse the last sample.
                if(curStone == -1 || curStone == 2)
                {
                    playerPos = PlayerController.instance.position;
                }
                if (curStone == 2)
                {
                    targetPos = new Vector3(playerPos.x, playerPos.y + 0.6f, 0);
                }
                else
                {
                    // Offset target: with curStone 1 and distance2Stone 2 the stone lands 2 units
                    // right of the sampled player and 0.6 above.
                    targetPos = new Vector3(playerPos.x + curStone * distance2Stone, playerPos.y + 0.6f, 0);
                }
            }
            else
            {
                // A grounded stone stays where it is; BossBuffaloDash hides it on contact.
                stoneState = StoneState.Grounded;
                StartCoroutine(CameraShake.instance.Shake(0.1f));
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // Rising or landed stones do not hurt the player.
        if (col.gameObject.tag == "Player" && stoneState == StoneState.Throw)
        {
            PlayerManager p = col.GetComponent<PlayerManager>();

            p.DamagedBySkillBoss(dmgStone);
            StartCoroutine(CameraShake.instance.Shake(0.1f));
            Destroy();
        }

        if (col.gameObject.tag == "Sword")
        {
            health -= 1f;
            if (health <= 0f)
            {
                Destroy();
            }
        }
    }
}
