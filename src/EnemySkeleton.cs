using UnityEngine;

/// <summary>
/// Tuning of a skeleton, spider or Maokai. armor is a percentage removed from each hit. Health,
/// armor, damage, speed and rewards get Entity scales at spawn.
/// </summary>
[CreateAssetMenu(fileName = "New Enemy", menuName = "Enemy/Skeleton")]
public class EnemySkeleton : ScriptableObject
{
    public float health;
    public float armor;
    public float damage;
    public float moveSpeed;
    public float attackRange;

    public float minTimeAttackPending;
    public float maxTimeAttackPending;

    /// <summary>
    /// Impulse up and away from the player when a skill knocks it down.
    /// </summary>
    public Vector3 forceKnockDown;

    [Header("Caster and archer")]
    public float speedMagic;
    public Vector3 forceArrow;
    public float distanceMoveBack;
    public float distanceStopMoveBack;

    [Header("Maokai")]
    public float forceJump;
    public float timeThrow;
    public Vector3 forceThrow;

    [Header("Spider")]
    public float silkRange;
    public float silkSpeed;
    public float timeBindingPlayer;
    public float timeBorn;
    public int minSpiderChild;
    public int maxSpiderChild;
    public Vector3 forceBorn;

    public float soulReward;
    public float coinReward;
}
