/// <summary>
/// Skeleton manager with no members of its own; all behaviour comes from EnemySkeletonManager.
/// </summary>
public class Enemy1SkeletonManager : EnemySkeletonManager
{

}
