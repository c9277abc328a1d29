/*
 * Takes hits for the shielded skeleton. Health and armor are set on each enable from data times
 * the Entity scales, and curDefend is reset to 3. Each hit lowers curDefend; while it is still
 * zero or above, only 10% of the damage lands and the controller plays Defend, so three hits in a
 * row are blocked. After that, armor removes a percentage of the damage and the controller's
 * normal hit reaction runs. In both cases the controller flashes and the player life-steals the
 * amount dealt, and damage of -1 kills at once.
 */
using UnityEngine;

public class Enemy4SkeletonManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    private Enemy4SkeletonController controller;
    public float health;
    private float armor;
    private int curDefend = 3;
    void Awake()
    {
        controller = GetComponent<Enemy4SkeletonController>();
    }

    void OnEnable()
    {
        health = controller.data.health * GetComponent<Entity>().scaleHP;
        armor = controller.data.armor * GetComponent<Entity>().scaleArmor;
        curDefend = 3;
    }

    public void DamagedByAttack(float damage)
    {
        // Attacks are ignored during KnockUp or Death; DamagedBySkill below ignores only Death.
        if (!controller.enemyState.In(new EnemyState[] { EnemyState.KnockUp, EnemyState.Death }))
        {
            if(damage == -1)
            {
                controller.Death();
            }
            else
            {
                float reduD;
                // Lowered before the check, so hits one to three leave it at 2, 1 and 0 and are
                // blocked; the fourth hit takes it to -1 and armor applies from then on.
                curDefend--;
                if (curDefend >= 0)
                {
                    reduD = damage * 0.1f;
                }
                else
                {
                    // Example: damage 50 with armor 20 gives 50 - 10 = 40.
                    reduD = damage - ((damage * armor) / 100);
                }

                health -= reduD;
                controller.ChangeColor();
                PlayerManager.instance.LifeSteal(reduD, transform.position);

                if (health <= 0)
                {
                    controller.Death();
                }
                else if (curDefend >= 0)
                {
                    controller.SetStateDefend();
                }
                else
                {
                    controller.DamagedByAttack();
                }
            }
        }
    }

    public void DamagedBySkill(float damage, bool isSkill2)
    {
        if (!controller.enemyState.In(new EnemyState[] { EnemyState.Death }))
        {
            if (damage == -1)
            {
                controller.Death();
            }
            else
            {
                float reduD;
                curDefend--;
                if (curDefend >= 0)
                {
                    reduD = damage * 0.1f;
                }
                else
                {
                    reduD = damage - ((damage * armor) / 100);
                }
                health -= reduD;
                controller.ChangeColor();
                PlayerManager.instance.LifeSteal(reduD, transform.position);

                if (health <= 0)
                {
                    controller.Death();
                }
                else if (curDefend >= 0)
                {
                    controller.SetStateDefend();
                }
                else
                {
                    controller.DamagedBySkill(isSkill2);
                }
            }
        }
    }
}
