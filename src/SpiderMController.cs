/*
 * Enemy variant that cycles a four-step attack pattern, fires pooled silk projectiles and
 * periodically stops to spawn pooled child enemies. Children and silk inherit this spider's stat
 * scales. Spawn timing counts from timePendingBorn, which Init and OutBorn reset, and it is
 * checked only while the spider is idle or moving. The public ShotSilk, StartBorningSpiderChild
 * and OutBorn methods carry out the shot and spawn steps once called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderMController : EnemySkeletonController
{
    [SerializeField] private GameObject silkPrefab;
    [SerializeField] private GameObject spiderChild;

    [SerializeField] private Transform silkPos;
    [SerializeField] private Transform bornPos;

    public int curAttack = 0;
    float silkRange;

    float timeBorn;

    int minSpiderChild;
    int maxSpiderChild;
    Vector3 forceBorn;
    float timePendingBorn;

    float scaleDamage;
    float scaleArmor;
    float scaleHP;
    float scaleSpeed;
    float scaleCoin;
    float scaleSoul;

    Vector3 forceBornTemp;

    /// <summary>
    /// The counter is bumped first: values 1 to 3 play Attack1, 4 plays Attack2, and 5 wraps to 1
    /// with Attack1, giving a repeating 1,1,1,2 pattern.
    /// </summary>
    protected override void SetStateAttack()
    {
        curAttack++;
        enemyState = EnemyState.Attack;
        if (curAttack < 4)
        {
            PlayAnimation("Attack" + 1);
        }
        else if (curAttack == 4)
        {
            PlayAnimation("Attack" + 2);
        }
        else
        {
            curAttack = 1;
            PlayAnimation("Attack" + 1);
        }

    }

    /// <summary>
    /// Turns to y 180 when the player lies on the positive x side and to 0 when on the negative
    /// side; a direction of exactly zero keeps the current facing.
    /// </summary>
    protected override void SetDirection()
    {
        direction = GetDistanceToPlayer().normalized.x;

        if (direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else if (direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }

    public void ShotSilk()
    {
        PoolManager.instance.ReuseNotActive(silkPrefab, silkPos.position, silkPos.rotation).GetComponent<SpiderMSilk>().scaleDamage = scaleDamage;

        // The silk is activated only after scaleDamage is set, because SpiderMSilk computes its
        // damage in OnEnable.
        GameObject silk = PoolManager.instance.ReuseNotActive(silkPrefab, silkPos.position, silkPos.rotation);
        var silkComponent = silk.GetComponent<SpiderMSilk>();

        silkComponent.scaleDamage = scaleDamage;
        silk.SetActive(true);
    }

    protected override void UpdateEnemy()
    {
        // Spawning can start only from Idle or Move, so it does not interrupt other states such as
        // Attack or Borning.
        if (enemyState.In(EnemyState.Idle, EnemyState.Move))
        {
            CheckCanBorn();
        }

        base.UpdateEnemy();
    }

    /// <summary>
    /// A basic hit causes a hit reaction only when the player's attack counter is above 2 and the
    /// spider is not spawning.
    /// </summary>
    public override void DamagedByAttack()
    {
        if (player.curAttack > 2 && enemyState != EnemyState.Borning)
        {
            SetStateBehit();
        }
    }

    /// <summary>
    /// A skill hit knocks the spider down unless it is already knocked up or spawning.
    /// </summary>
    public override void DamagedBySkill(bool isSkill2)
    {
        if (!enemyState.In(EnemyState.KnockUp, EnemyState.Borning))
        {
            SetStateKnockDown(isSkill2);
        }
    }

    /// <summary>
    /// After the base knock-down, the state becomes KnockUp so that further skill hits are ignored
    /// until the state changes.
    /// </summary>
    protected override void SetStateKnockDown(bool isSkill2)
    {
        base.SetStateKnockDown(isSkill2);
        enemyState = EnemyState.KnockUp;
    }

    /// <summary>
    /// Sets the range for the next attack: silk range when the counter stands at 3, just before the
    /// step that plays Attack2, otherwise the melee range.
    /// </summary>
    public override void OutAttack()
    {
        base.OutAttack();
        if (curAttack == 3)
        {
            curAttackRange = silkRange;
        }
        else
        {
            curAttackRange = attackRange;
        }
    }

    /// <summary>
    /// Facing is the reverse of SetDirection, and the spawn impulse is mirrored so children are
    /// thrown away from the player side; e.g. forceBorn (3,5) becomes (-3,5) when the player is on
    /// the positive side. A direction of exactly zero keeps the previous impulse.
    /// </summary>
    void SetStateBorning()
    {
        enemyState = EnemyState.Borning;
        direction = GetDistanceToPlayer().normalized.x;

        if (direction < 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180, 0);
            forceBornTemp = forceBorn;
        }
        else if (direction > 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
            forceBornTemp = new Vector2(-forceBorn.x, forceBorn.y);
        }

        PlayAnimation("Born");
    }

    /// <summary>
    /// The integer Range excludes its max, hence the +1; e.g. min 2 and max 4 gives 2, 3 or 4
    /// children.
    /// </summary>
    public void StartBorningSpiderChild()
    {
        int quantity = Random.Range(minSpiderChild, maxSpiderChild + 1);

        StartCoroutine(BornEachSpiderChild(quantity));
    }

    /// <summary>
    /// Spawns one child every 0.25 s. Each child gets the copied scales and isBorn before
    /// SetActive(true), then receives the mirrored impulse and is added to the game manager's enemy
    /// count.
    /// </summary>
    IEnumerator BornEachSpiderChild(int quantity)
    {
        int cur = 0;
        while (cur < quantity)
        {
            cur++;
            GameObject child = PoolManager.instance.ReuseNotActive(spiderChild, bornPos.position, Quaternion.identity);

            var entity = child.GetComponent<Entity>();

            entity.scaleSpeed = scaleSpeed;
            entity.scaleHP = scaleHP;
            entity.scaleArmor = scaleArmor;
            entity.scaleDamage = scaleDamage;
            entity.scaleCoin = scaleCoin;
            entity.scaleSoul = scaleSoul;

            entity.isBorn = true;

            child.SetActive(true);
            child.GetComponent<Rigidbody>().AddForce(forceBornTemp, ForceMode.Impulse);
            GamePlayManager.instance.countCurEnemies++;
            yield return new WaitForSeconds(0.25f);
        }
    }

    public override void OutAnimToMoveState()
    {
        base.OutAnimToMoveState();
    }

    /// <summary>
    /// Returns to moving and restarts the spawn timer, so the next spawn comes at least timeBorn
    /// seconds later.
    /// </summary>
    public void OutBorn()
    {
        SetStateMoving();
        timePendingBorn = Time.time;
    }

    /// <summary>
    /// E.g. with timeBorn 10 and a last reset at 20 s, spawning starts on the first idle or move
    /// frame after 30 s.
    /// </summary>
    void CheckCanBorn()
    {
        if (Time.time - timePendingBorn > timeBorn)
        {
            SetStateBorning();
        }
    }

    /// <summary>
    /// An empty override, so collisions trigger no response from this enemy.
    /// </summary>
    protected override void OnCollisionEnter(Collision col)
    {

    }

    /// <summary>
    /// Copies the spawn settings from data and the stat scales from this object's Entity, so
    /// children and silk use this spider's scales; the spawn timer also starts here.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        silkRange = data.silkRange;
        timeBorn = data.timeBorn;
        minSpiderChild = data.minSpiderChild;
        maxSpiderChild = data.maxSpiderChild;
        forceBorn = data.forceBorn;

        forceBornTemp = forceBorn;

        timePendingBorn = Time.time;

        var entity = GetComponent<Entity>();

        scaleDamage = entity.scaleDamage;
        scaleArmor = entity.scaleArmor;
        scaleHP = entity.scaleHP;
        scaleSpeed = entity.scaleSpeed;
        scaleSoul = entity.scaleSoul;
        scaleCoin = entity.scaleCoin;
    }
}
