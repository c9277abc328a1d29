using UnityEngine;

/// <summary>
/// Player stats from the saved player data and the selected items: damage dealt, damage taken,
/// life steal, death and level up.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    public Player data;

    /// <summary>
    /// Option slot of the selected items that gives the life-steal percent.
    /// </summary>
    private const int OPTION_LIFE_STEAL = 0;

    private PlayerController controller;

    public float damage;
    public float armor;
    public float maxHealth;
    public float curHealth;

    private float perRateCrit;
    private float perLifeSteal;

    public float timeCoolDownDash;
    public float timeCoolDownSkill1;
    public float timeCoolDownSkill2;
    public float timeCoolDownSkill3;

    private bool isDeath;

    private void Awake()
    {
        instance = this;
        controller = GetComponent<PlayerController>();
    }

    private void Start()
    {
        Init();
    }

    #region Init
    private void Init()
    {
        PlayerData playerData = GamePlayManager.playerData;
        BaseItem sword = ItemsManager.instance.GetSelectedSword();
        BaseItem armorItem = ItemsManager.instance.GetSelectedArmor();
        BaseItem ring = ItemsManager.instance.GetSelectedRing();
        BaseItem pendant = ItemsManager.instance.GetSelectedPendant();

        damage = playerData.damage + sword.damage;
        armor = playerData.armor + armorItem.armor;
        // perIncHealth is a percent: 200 health with 10 gives 220.
        maxHealth = playerData.health * (1 + pendant.perIncHealth / 100);
        curHealth = maxHealth;
        perRateCrit = ring.perRateCrit;
        perLifeSteal = sword.options[OPTION_LIFE_STEAL].value + armorItem.options[OPTION_LIFE_STEAL].value
            + ring.options[OPTION_LIFE_STEAL].value + pendant.options[OPTION_LIFE_STEAL].value;

        timeCoolDownDash = data.timeCoolDownDash;
        timeCoolDownSkill1 = data.timeCoolDownSkill1;
        timeCoolDownSkill2 = data.timeCoolDownSkill2;
        timeCoolDownSkill3 = data.timeCoolDownSkill3;
    }
    #endregion

    #region Damage Dealt
    public float CaculateDamageAttack()
    {
        return CaculateDamage(damage * data.dmgAttack[controller.curAttack - 1]);
    }

    public float CaculateDamageSKill(int skill)
    {
        switch (skill)
        {
            case 1:
                return CaculateDamage(damage * data.dmgSkill1[controller.curSkill1]);
            case 2:
                return CaculateDamage(damage * data.dmgSkill2);
            default:
                return CaculateDamage(damage * data.dmgSkill3);
        }
    }

    /// <summary>
    /// Each hit counts toward the combo; the ring's crit rate is the percent chance of double
    /// damage.
    /// </summary>
    private float CaculateDamage(float dmg)
    {
        GamePlayManager.instance.IncCombo();
        if (Random.Range(1, 101) <= perRateCrit)
        {
            return dmg * 2;
        }
        return dmg;
    }
    #endregion

    #region Damage Taken
    public void DamagedByAttack(float dmg)
    {
        if (TakeDamage(dmg))
        {
            controller.SetStateHurt();
        }
    }

    public void DamagedBySkill(float dmg)
    {
        if (TakeDamage(dmg))
        {
            controller.SetStateKnockDown();
        }
    }

    public void DamagedByAttackBoss(float dmg)
    {
        DamagedByAttack(dmg);
    }

    public void DamagedBySkillBoss(float dmg)
    {
        DamagedBySkill(dmg);
    }

    public void DamagedByDashBoss(float dmg)
    {
        DamagedBySkill(dmg);
    }

    public void DamagedBySilk(float dmg, float time)
    {
        if (TakeDamage(dmg))
        {
            controller.SetStateBound(time);
        }
    }

    /// <summary>
    /// armor is a percentage: 100 damage with 20 armor takes 80 health. Returns whether the player
    /// is still alive to react.
    /// </summary>
    private bool TakeDamage(float dmg)
    {
        if (isDeath)
        {
            return false;
        }

        curHealth -= dmg - (dmg * armor / 100);
        if (curHealth <= 0)
        {
            curHealth = 0;
            UIPlayerController.instance.UpdateHealthBar(0);
            Death();
            return false;
        }

        UIPlayerController.instance.UpdateHealthBar(curHealth / maxHealth);
        return true;
    }

    private void Death()
    {
        isDeath = true;
        controller.SetStateDeath();
        GamePlayManager.instance.StartCoroutine(GamePlayManager.instance.FailedGame());
    }
    #endregion

    public void LifeSteal(float dmg, Vector3 pos)
    {
        if (isDeath)
        {
            return;
        }

        curHealth = Mathf.Clamp(curHealth + dmg * perLifeSteal / 100, 0, maxHealth);
        UIPlayerController.instance.UpdateHealthBar(curHealth / maxHealth);
    }

    public bool CheckHPMoreThan(int value)
    {
        return curHealth / maxHealth * 100 >= value;
    }

    /// <summary>
    /// Adds exp to the stored experience and levels up while it reaches baseExp times the level,
    /// so a large reward can raise several levels.
    /// </summary>
    public void CheckUpgradeLevel(int exp)
    {
        PlayerData playerData = GamePlayManager.playerData;
        int curExp = Hash.De(PlayerPrefs.GetInt("ahuuhhu")) + exp;

        while (curExp >= data.baseExp * playerData.level)
        {
            curExp -= data.baseExp * playerData.level;
            playerData.Upgrade();
        }

        PlayerPrefs.SetInt("ahuuhhu", Hash.En(curExp));
        PlayerProfile.SavePlayer(playerData);
    }
}
