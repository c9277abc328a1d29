/*
 * Health and armour are recomputed from the controller's data and the Entity scales on every
 * enable, so a pooled enemy starts each spawn at full health. Every damaging hit goes through
 * TakeDamage, which also flashes the enemy and heals the player by the damage dealt.
 */
using UnityEngine;

/// <summary>
/// Health and armour of a skeleton, spider or Maokai. It applies hits and forwards the stagger,
/// knock-down and death to the controller.
/// </summary>
public class EnemySkeletonManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    private EnemySkeletonController controller;
    public float health;
    private float armor;

    void Awake()
    {
        controller = GetComponent<EnemySkeletonController>();
    }

    void OnEnable()
    {
        Entity entity = GetComponent<Entity>();
        health = controller.data.health * entity.scaleHP;
        armor = controller.data.armor * entity.scaleArmor;
    }

    public void DamagedByAttack(float damage)
    {
        // Knocked-up enemies on the ground ignore normal attacks, and dead ones ignore everything.
        if (!controller.enemyState.In(EnemyState.KnockUp, EnemyState.Death))
        {
            // A damage of -1 kills outright, ignoring armour and health.
            if (damage == -1)
            {
                controller.Death();
            }
            else
            {
                TakeDamage(damage);
                if (health <= 0)
                {
                    controller.Death();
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
        // Unlike attacks, skills still land on knocked-up enemies, but the controller will not
        // start another knock-down.
        if (!controller.enemyState.In(EnemyState.Death))
        {
            if (damage == -1)
            {
                controller.Death();
            }
            else
            {
                TakeDamage(damage);
                if (health <= 0)
                {
                    controller.Death();
                }
                else
                {
                    controller.DamagedBySkill(isSkill2);
                }
            }
        }
    }

    void TakeDamage(float damage)
    {
        // Armour is a percentage: 100 damage against 20 armour leaves 100 - 2000/100 = 80.
        float reduD = damage - ((damage * armor) / 100);
        health -= reduD;
        controller.ChangeColor();
        PlayerManager.instance.LifeSteal(reduD, transform.position);
    }
}
