/*
 * Skeleton controller that keeps all EnemySkeletonController behaviour and overrides nothing.
 */
using UnityEngine;

public class Enemy2SkeletonController : EnemySkeletonController
{
}
