using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What one map spawns and pays, beside its WaveManager. MiniWave.idEnemy indexes listEnemies.
/// </summary>
public class MapDetail : MonoBehaviour
{
    public List<GameObject> listEnemies = new List<GameObject>();

    /// <summary>
    /// Percent chance that a killed enemy drops an item.
    /// </summary>
    public float dropRateItem;
    public List<ItemDrop> itemDrops = new List<ItemDrop>();

    public List<MissionInGame> listMissionInGame = new List<MissionInGame>();

    /// <summary>
    /// Coin bonus for one, two and three stars.
    /// </summary>
    public int[] coinRewardStar = new int[3];
}
