/*
 * Applies damage to the buffalo. Health and armor come from the data asset, scaled by Entity, on
 * each enable. Both hit paths apply armor, lifesteal, a hit effect and flash, the rage check and
 * death at zero health, and they ignore hits while the boss is dead or dashing.
 */
using UnityEngine;

public class BossBuffaloManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    BossBuffaloController controller;

    [SerializeField] GameObject rageEffect;
    float maxHealth;
    public float curHealth;
    public bool haveRage;

    float armor;

    void Awake()
    {
        controller = GetComponent<BossBuffaloController>();
    }

    void OnEnable()
    {
        Entity entity = GetComponent<Entity>();
        maxHealth = controller.data.health * entity.scaleHP;
        curHealth = maxHealth;

        armor = controller.data.armor * entity.scaleArmor;
        rageEffect.SetActive(false);
    }

    #region IEnemyDamagedByAttack implementation
    public void DamagedByAttack(float damage)
    {
        if (!controller.bossState.In(BuffaloState.Death, BuffaloState.Dashing, BuffaloState.StartDash))
        {
            // Armor is a percentage: 50 damage against armor 20 deals 40.
            float curDamage = damage - (damage * armor / 100);

            curHealth -= curDamage;

            PlayerManager.instance.LifeSteal(curDamage, transform.position);

            PoolManager.instance.ReuseHitSlash(transform.position);
            controller.ChangeColor();
            CheckRage();

            // Death is called on every hit that leaves health at or below zero, until Death
            // changes the state and the guard above blocks further hits.
            if (curHealth <= 0f)
            {
                controller.Death();
            }         
        }

    }
    #endregion

    #region IEnemyDamagedBySkill implementation
    public void DamagedBySkill(float damage, bool isSkill2)
    {
        if (!controller.bossState.In(BuffaloState.Death, BuffaloState.Dashing, BuffaloState.StartDash))
        {
            float curDamage = damage - (damage * armor / 100);

            curHealth -= curDamage;

            PlayerManager.instance.LifeSteal(curDamage, transform.position);

            PoolManager.instance.ReuseHitSlash(transform.position);
            controller.ChangeColor();
            CheckRage();

            if (curHealth <= 0f)
            {
                controller.Death();
            }
        }

    }
    #endregion

    void CheckRage()
    {
        if (haveRage)
        {
            // At or below half health (for example 500 of 1000), rage is set again on every later
            // hit.
            if(curHealth <= maxHealth/2)
            {
                controller.SetStateRage();
                rageEffect.SetActive(true);
            }
        }
    }
}
