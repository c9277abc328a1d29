/*
 * Moves a skill object toward targetPos at speedSkill, and switches to speedSlow once within
 * xSpeedSlow of it on x. Within xNextSkill it asks PlayerController to play skill 3, and it
 * destroys itself on reaching the target x. isRight picks which side the object approaches from,
 * and so which comparisons apply. Enemies it touches take skill-3 damage.
 */
using UnityEngine;

public class PlayerSkill3_Old : MonoBehaviour
{
    [SerializeField]
    private Transform shadow;

    [SerializeField]
    private float speedSkill;
    [SerializeField]
    private float speedSlow;
    [SerializeField]
    private float xSpeedSlow;
    [SerializeField]
    private float xNextSkill;

    public Vector3 targetPos;
    public bool isRight;
    public int curSkill3;

    PlayerManager manager;
    private Transform m_Transform;

    private float curXPos;

    bool canNextSkill = true;

    private void Awake() {
        m_Transform = transform;
    }

    private void Start() {
        manager = PlayerManager.instance;

        if (!isRight) {
            // Mirrors the shadow horizontally when moving left.
            shadow.localScale = new Vector3(-1, 1, 1);
        }
    }

    private void Update() {
        m_Transform.position = Vector3.MoveTowards(m_Transform.position, targetPos, speedSkill * Time.deltaTime);

        curXPos = m_Transform.position.x;

        // Example: target x 10, xSpeedSlow 2, xNextSkill 1 gives slowing at x 8, PlaySkill3 at x 9
        // and destruction at x 10.
        if (isRight) {
            if (curXPos >= targetPos.x - xSpeedSlow) {
                speedSkill = speedSlow;
            }

            // canNextSkill limits PlaySkill3 to one call per object.
            if (curXPos >= targetPos.x - xNextSkill && canNextSkill) {
                canNextSkill = false;
                PlayerController.instance.PlaySkill3();
            }

            if (curXPos >= targetPos.x) {
                Destroy(gameObject);
            }
        }
        else {
            if (curXPos <= targetPos.x + xSpeedSlow) {
                speedSkill = speedSlow;
            }

            if (curXPos <= targetPos.x + xNextSkill && canNextSkill) {
                canNextSkill = false;
                PlayerController.instance.PlaySkill3();
            }

            if (curXPos <= targetPos.x) {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Enemy") {
            IEnemyDamagedBySkill enemy = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemy.DamagedBySkill(manager.CaculateDamageSKill(3), false);
        }
    }
}
