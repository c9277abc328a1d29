/// <summary>
/// Keeps saved player stats; each Upgrade adds a level and fixed stat increases.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public float damage;
    public float armor;
    public float health;
    public int level;

    public void Upgrade()
    {
        level++;
        damage += 5;
        health += 20;
        armor += 2;
    }
}
