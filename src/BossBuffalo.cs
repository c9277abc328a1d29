/*
 * Tuning asset for the buffalo boss, made from the Boss/Buffalo menu; BossBuffaloController,
 * BossBuffaloManager and the hitbox and stone scripts read it, scaling some values by the Entity
 * component.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Boss", menuName = "Boss/Buffalo")]
public class BossBuffalo : ScriptableObject
{
    public float health;
    public float armor;
    public float dmgBase;
    public float dmgDash;
    public float dmgStone;
    public float dmgSkill;
    public float moveSpeed;
    public float dashSpeed;
    public float attackRange;



    public float minTimeAttackPending;
    public float maxTimeAttackPending;
    public float timeCountDownThrow;
    public float timeStun;
    public float scaleDistanceThrow;

    public float distance2Stone;
    public float timeInit2Stone;


    public float soulReward;
    public float coinReward;

}
