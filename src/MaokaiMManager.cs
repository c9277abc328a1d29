/*
 * Manager with no members of its own; all behaviour comes from EnemySkeletonManager.
 */
using UnityEngine;

public class MaokaiMManager : EnemySkeletonManager
{
}
