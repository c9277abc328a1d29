/// <summary>
/// Receives a skill hit; isSkill2 makes the skeleton knock-down impulse 1.5 times as strong.
/// </summary>
public interface IEnemyDamagedBySkill
{
    void DamagedBySkill(float damage, bool isSkill2);
}
