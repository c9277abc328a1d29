/// <summary>
/// Holds the Hecarim tuning that its attack hitbox reads.
/// </summary>
public class BossHecarimController : PoolObject
{
    public BossHecarim data;
}
