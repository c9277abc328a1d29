/*
 * Singleton camera that follows the player's x position each frame, clamped so that the view's
 * edges stay inside a range set through SetXClamp.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;

    [SerializeField] Transform left;
    [SerializeField] Transform right;

    public PlayerController player;

    public float clampXLeft;
    public float clampXRight;

    public float xLeft;
    public float xRight;

    Transform m_Transform;


    public float distanceCam;

    void Awake()
    {
        instance = this;

        m_Transform = transform;

        // The world width between the two edge markers, measured once in Awake.
        distanceCam = (right.position - left.position).magnitude;
    }

    void Start()
    {
        player = PlayerController.instance;

        // Until SetXClamp runs, the right limit is 100 and the left limit is the serialized value.
        clampXRight = 100;
    }

    void Update()
    {
        var temp = Mathf.Clamp(player.position.x, clampXLeft, clampXRight);
        // Only x follows the player; y is kept and z is fixed at -10.
        m_Transform.position = new Vector3(temp, m_Transform.position.y, -10);
    }

    public void SetXClamp(float minXClamp, float maxXClamp)
    {
        xLeft = minXClamp;
        xRight = maxXClamp;
        player.SetClampMove();

        // Half the view width is trimmed from each side; e.g. range 0 to 50 with width 20 clamps
        // the camera x to 10 to 40.
        clampXLeft = xLeft + distanceCam / 2;
        clampXRight = xRight - distanceCam / 2;
    }
}
