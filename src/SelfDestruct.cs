/*
 * Destroys its GameObject selfdestruct_in seconds after Start; a value of zero turns this off.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    public float selfdestruct_in = 4f;

    private void Start()
    {
        if (selfdestruct_in != 0)
        {
            Destroy(gameObject, selfdestruct_in);
        }
    }


}
