// Replacement for the EZCameraShake add-on (not served by any registry), written from its callers
// ShakeByDistance, ShakeOnKeyPress and ShakeOnTrigger: a shaker on the camera sums its live shakes
// into an offset of the camera's local position each frame.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        readonly float magnitude, roughness;
        public float ScaleMagnitude = 1f;
        public bool DeleteOnInactive;
        float fade, fadeTarget, fadeSpeed;
        float tick = (float)Random.Range(0, 1000);

        internal CameraShakeInstance(float magnitude, float roughness)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
        }

        bool IsFadedOut => fade <= 0f && fadeTarget <= 0f;

        public void StartFadeIn(float fadeInTime) => FadeTo(1f, fadeInTime);
        public void StartFadeOut(float fadeOutTime) => FadeTo(0f, fadeOutTime);

        void FadeTo(float target, float time)
        {
            fadeTarget = target;
            fadeSpeed = time > 0f ? 1f / time : float.PositiveInfinity;
            if (time <= 0f) fade = target;
        }

        internal bool Done => DeleteOnInactive && IsFadedOut;

        internal Vector3 UpdateShake(float dt)
        {
            fade = Mathf.MoveTowards(fade, fadeTarget, fadeSpeed * dt);
            tick += dt * roughness;
            float amount = magnitude * fade * ScaleMagnitude;
            // Only x and y of the position shake here; EZCameraShake also turns the camera through
            // each instance's rotation influence.
            return new Vector3(Noise(tick) * amount, Noise(tick + 100f) * amount, 0);
        }

        /// <summary>
        /// Noise here is a fixed blend of two sines, where EZCameraShake samples Perlin noise.
        /// </summary>
        static float Noise(float t) => (float)(System.Math.Sin(t * 1.7) * 0.6 + System.Math.Sin(t * 3.1 + 1.3) * 0.4);
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 lastOffset;

        void Awake()
        {
            Instance = this;
        }

        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness);
            shake.StartFadeIn(fadeInTime);
            shakes.Add(shake);
            return shake;
        }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            CameraShakeInstance shake = StartShake(magnitude, roughness, fadeInTime);
            shake.DeleteOnInactive = true;
            StartCoroutine(FadeOutAfter(shake, fadeInTime, fadeOutTime));
            return shake;
        }

        System.Collections.IEnumerator FadeOutAfter(CameraShakeInstance shake, float fadeInTime, float fadeOutTime)
        {
            yield return new WaitForSeconds(fadeInTime);
            shake.StartFadeOut(fadeOutTime);
        }

        void Update()
        {
            Vector3 offset = Vector3.zero;
            foreach (CameraShakeInstance shake in shakes.ToArray())
            {
                offset += shake.UpdateShake(Time.deltaTime);
                if (shake.Done) shakes.Remove(shake);
            }
            transform.localPosition = transform.localPosition - lastOffset + offset;
            lastOffset = offset;
        }
    }
}
