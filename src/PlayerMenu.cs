/*
 * Rotates this object about its own up axis while the mouse is dragged after a click on its
 * collider. OnMouseDown starts the drag and records the pointer, Update turns mouse motion into
 * rotation, and releasing the left button ends it.
 */
using UnityEngine;

public class PlayerMenu : MonoBehaviour {

    [SerializeField] private float speedRotate = 0.5f;

    private Transform m_Transform;
    private Transform cam_Transform;
    private bool isPress;

    private Vector3 mPosDelta = Vector3.zero;
    private Vector3 mPrevPos = Vector3.zero;

    private void Awake() {
        m_Transform = transform;
        cam_Transform = Camera.main.transform;
    }

    private void Update() {
        if (isPress) {
            mPosDelta = (Input.mousePosition - mPrevPos) * speedRotate;

            // Rotates only while the object's up axis does not point below the horizontal; the
            // angle is the scaled frame delta projected onto the camera's right vector.
            if (Vector3.Dot(m_Transform.up, Vector3.up) >= 0f)
                m_Transform.Rotate(m_Transform.up, -Vector3.Dot(mPosDelta, cam_Transform.right), Space.World);
            // Stored every frame so the next delta covers one frame only.
            mPrevPos = Input.mousePosition;

            if (Input.GetMouseButtonUp(0)) {
                isPress = false;
            }
        }
    }

    private void OnMouseDown() {
        isPress = true;
        mPrevPos = Input.mousePosition;
    }
}
