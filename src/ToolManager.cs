/*
 * Spawns an enemy prefab at a random whole x from -10 to 9, or reloads the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToolManager : MonoBehaviour
{
    public GameObject[] enemies;

    public void InitEnemy(int type)
    {
        float ranPos = Random.Range(-10, 10);

        Instantiate(enemies[type], new Vector3 (ranPos,0,0), enemies[type].transform.rotation);
    }

    public void Replay()
    {
        SceneManager.LoadScene("GamePlay");
    }
}
