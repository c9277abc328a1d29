/// <summary>
/// Receives a normal-attack hit; the skeleton manager treats a damage of -1 as an instant kill.
/// </summary>
public interface IEnemyDamagedByAttack
{
    void DamagedByAttack(float damage);
}
