/// <summary>
/// Spider manager with no members of its own; all behaviour comes from EnemySkeletonManager.
/// </summary>
public class SpiderCManager : EnemySkeletonManager
{
}
