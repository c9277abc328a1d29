using UnityEngine;

public class ShakeOnTrigger
    : MonoBehaviour
{
    private EZCameraShake.CameraShakeInstance _shakeInstance;

    

    // Use this for initialization
    void Start ()
    {
        
        _shakeInstance = EZCameraShake.CameraShaker.Instance.StartShake(2f, 15f, 2f);
        // Starts silent: the shake is created, then faded out instantly until the player enters.
        _shakeInstance.StartFadeOut(0);
        // Kept while faded out, so every entry fades the same shake in again.
        _shakeInstance.DeleteOnInactive = false;

    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeIn(1f);
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeOut(3f);
        }
    }
}
