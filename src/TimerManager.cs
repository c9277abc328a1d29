/*
 * Drops time to slowdownFactor when SlowMotion is called, then raises it back to normal over real
 * time.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    public static TimerManager instance;

    bool isSlowMotion;

    [SerializeField]
    private float slowdownFactor = .05f, slowdownLength = 2f;

    void Start()
    {
        instance = this;
    }

    void Update()
    {
        if (isSlowMotion)
        {
            // Unscaled time keeps the recovery from being slowed itself; with the defaults 0.05
            // and 2, the scale rises 0.5 per second and reaches 1 after 1.9 seconds.
            Time.timeScale += (1f / slowdownLength) * Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);

            if (Time.timeScale == 1f)
            {
                isSlowMotion = false;
                Time.fixedDeltaTime = .02f;
            }
        }
    }

    public void SlowMotion()
    {
        isSlowMotion = true;

        Time.timeScale = slowdownFactor;
        Time.fixedDeltaTime = Time.timeScale * .02f;
    }
}
