/*
 * Loads the main menu when the left mouse button is pressed.
 */
using UnityEngine;

public class TapToStart : MonoBehaviour
{
    public LoadingScene loading;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            loading.LoadMainMenu();
        }
    }
}
