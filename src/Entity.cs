using UnityEngine;

/// <summary>
/// Type and per-spawn scales of an enemy. The spawner sets them while the object is inactive, so
/// its OnEnable reads them.
/// </summary>
public class Entity : MonoBehaviour
{
    public int id;

    public float scaleHP = 1;
    public float scaleDamage = 1;
    public float scaleArmor = 1;
    public float scaleSpeed = 1;
    public float scaleCoin = 1;
    public float scaleSoul = 1;

    /// <summary>
    /// Spawned by another enemy, so its kill does not count toward the wave target.
    /// </summary>
    public bool isBorn;
}
