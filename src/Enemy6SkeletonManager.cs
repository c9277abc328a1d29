/*
 * Skeleton manager with no members of its own; all behaviour comes from EnemySkeletonManager.
 */
using UnityEngine;

public class Enemy6SkeletonManager : EnemySkeletonManager
{
}
