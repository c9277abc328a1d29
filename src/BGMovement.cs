using UnityEngine;

/// <summary>
/// Scrolls the material's texture sideways as the camera moves. It runs only on frames where the
/// camera position changed.
/// </summary>
public class BGMovement : MonoBehaviour
{
    [SerializeField] private float speed;
    public Material mar;
    private Vector3 LastPos;
    // Start is called before the first frame update
    void Start()
    {
        LastPos = Camera.main.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (LastPos != Camera.main.transform.position)
        {
            // Offset step is camera dx × smoothDeltaTime × speed: 0.5 × 0.016 × 2 = 0.016.
            mar.mainTextureOffset = mar.mainTextureOffset + new Vector2((Camera.main.transform.position.x - LastPos.x) * Time.smoothDeltaTime * speed, 0);
            if (Mathf.Abs(mar.mainTextureOffset.x) >= 1f)
            {
                // With a repeating texture, offsets 1 and 0 look alike, so only whole units are
                // dropped.
                mar.mainTextureOffset = new Vector2(mar.mainTextureOffset.x % 1f, mar.mainTextureOffset.y);
            }
            LastPos = Camera.main.transform.position;
        }
    }
}
