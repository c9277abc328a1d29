/*
 * Each Left Shift press fires one camera shake, using the public magnitude, roughness and fade-out
 * time, with no fade-in.
 */
using UnityEngine;

public class ShakeOnKeyPress : MonoBehaviour {

    public float Magnitude = 2f;
    public float Roughness = 10f;
    public float FadeOutTime = 5f;

    private void Update() {
        if (Input.GetKeyDown(KeyCode.LeftShift )) {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
        }
    }

}
