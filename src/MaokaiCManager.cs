/*
 * Health for the bomb enemy. Health and armor are reset on each enable from data times the Entity
 * scales. Attack and skill hits are handled the same way: they are ignored once the state is
 * Death, and -1 triggers the explosion at once. Any other value has armor taken off as a
 * percentage; then the controller flashes, the player life-steals the amount dealt, and health at
 * or below zero triggers the explosion.
 */
using UnityEngine;

public class MaokaiCManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    private MaokaiCController controller;
    public float health;
    private float armor;
    void Awake()
    {
        controller = GetComponent<MaokaiCController>();
    }
    void OnEnable()
    {
        Entity entity = GetComponent<Entity>();
        health = controller.data.health * entity.scaleHP;
        armor = controller.data.armor * entity.scaleArmor;
    }

    public void DamagedByAttack(float damage)
    {
        if (!controller.enemyState.In(new EnemyState[] { EnemyState.Death }))
        {
            if (damage == -1)
            {
                controller.SetStateExplosion();
            }
            else
            {
                // Example: damage 30 with armor 10 gives 30 - 3 = 27; armor 100 reduces it to 0.
                float reduD = damage - ((damage * armor) / 100);
                health -= reduD;
                controller.ChangeColor();
                PlayerManager.instance.LifeSteal(reduD, transform.position);

                if (health <= 0)
                {
                    controller.SetStateExplosion();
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
                controller.SetStateExplosion();
            }
            else
            {
                float reduD = damage - ((damage * armor) / 100);
                health -= reduD;
                controller.ChangeColor();
                PlayerManager.instance.LifeSteal(reduD, transform.position);

                if (health <= 0)
                {
                    controller.SetStateExplosion();
                }
            }
        }
    }
}
