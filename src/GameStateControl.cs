using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class GameStateControl : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
