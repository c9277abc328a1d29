/*
 * Starts one continuous camera shake and scales its magnitude each frame by closeness to Player.
 * It is full at zero distance and falls linearly to nothing at Distance or beyond.
 */
using UnityEngine;

public class ShakeByDistance : MonoBehaviour
{
    private EZCameraShake.CameraShakeInstance _shakeInstance;

    public GameObject Player;
    public float Distance = 10f;
    
    // Use this for initialization
    void Start ()
    {
        _shakeInstance = EZCameraShake.CameraShaker.Instance.StartShake(2f, 14f, 0f);
    }
    
    // Update is called once per frame
    void Update ()
    {
        float distance = Vector3.Distance(Player.transform.position, transform.position);
        // Example: Distance 10 and 4 units apart give 1 - 0.4 = 0.6.
        _shakeInstance.ScaleMagnitude = 1f - Mathf.Clamp01(distance / Distance);
    }
}
