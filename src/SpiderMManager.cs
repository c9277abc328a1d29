/*
 * Spider enemy manager that adds nothing to EnemySkeletonManager.
 */
using UnityEngine;

public class SpiderMManager : EnemySkeletonManager
{

}
