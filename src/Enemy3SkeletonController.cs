/// <summary>
/// Counts attacks in curAttack: calls one to three play Attack1, the fourth plays Attack2, and a
/// fifth call resets the count to 1 and plays Attack1 again.
/// </summary>
public class Enemy3SkeletonController : EnemySkeletonController
{
    public int curAttack = 0;

    protected override void SetStateAttack()
    {
        curAttack++;
        enemyState = EnemyState.Attack;
        if (curAttack < 4)
        {
            PlayAnimation("Attack" + 1);
        }
        else if (curAttack == 4)
        {
            PlayAnimation("Attack" + 2);
        }
        else
        {
            curAttack = 1;
            PlayAnimation("Attack" + 1);
        }
    }
}
