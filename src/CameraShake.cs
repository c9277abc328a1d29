/*
 * Coroutines that jitter the object's local position randomly each frame for a given number of
 * seconds and then restore it. Unity runs them when they are passed to StartCoroutine. The two
 * coroutines differ only in the serialized magnitude they use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;

    [SerializeField] float magnitudeAttack;
    [SerializeField] float durationAttack;

    [SerializeField] float magnitudeBuf_Start;

    Transform m_Transform;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        m_Transform = transform;
    }

    public IEnumerator Shake(float duration)
    {
        // The start position is captured per call and restored after the loop, so offsets never
        // build up across frames.
        Vector3 originalPos = m_Transform.localPosition;

        float elapsed = 0.0f;

        while(elapsed < duration)
        {
            // Offsets are drawn fresh each frame around the original point, within plus or minus
            // magnitudeAttack.
            float x = Random.Range(-magnitudeAttack, magnitudeAttack) + originalPos.x;
            float y = Random.Range(-magnitudeAttack, magnitudeAttack) + originalPos.y;

            m_Transform.localPosition = new Vector3(x, y, originalPos.z);

            // Time.deltaTime makes duration a count of seconds; a duration of zero or less skips
            // the loop and only restores the position.
            elapsed += Time.deltaTime;

            yield return null;
        }

        m_Transform.localPosition = originalPos;
    }

    /// <summary>
    /// Works like Shake but uses magnitudeBuf_Start as the jitter range.
    /// </summary>
    public IEnumerator ShakeBuf(float duration)
    {
        Vector3 originalPos = m_Transform.localPosition;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-magnitudeBuf_Start, magnitudeBuf_Start) + originalPos.x;
            float y = Random.Range(-magnitudeBuf_Start, magnitudeBuf_Start) + originalPos.y;

            m_Transform.localPosition = new Vector3(x, y, originalPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }

        m_Transform.localPosition = originalPos;
    }
}
