/*
 * Horizontal-only virtual joystick. Pointer down and drag turn the touch point into an x input
 * between -1 and 1 and move the child knob; pointer up recenters both. Horizontal reduces this to
 * -1, 0 or 1, and uses the keyboard axis when the stick is centered.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIPlayerMovement : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

    public static UIPlayerMovement instance;

    private RectTransform bgImg;
    private RectTransform joystickImg;
    private Vector3 inputVector;

    public Canvas myCanvas;

    void Awake() {
        instance = this;
    }

    void Start () {
        bgImg = GetComponent<RectTransform>();
        // The knob image must be the first child.
        joystickImg = transform.GetChild(0).GetComponent<RectTransform>();
	}

    public virtual void OnDrag(PointerEventData ped) {
        Vector2 pos;

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg, ped.position, ped.pressEventCamera, out pos)) {
            // The point is local to the rect's pivot, and dividing by the width then doubling maps
            // half the width to 1. Example: width 200 and 50 units right give 0.5, and the knob
            // moves 0.5 * 200 / 3, about 33 units.
            pos.x = (pos.x / bgImg.sizeDelta.x);

            inputVector = new Vector3(pos.x * 2, 0, 0);
            // Clamped so a drag beyond the edge still gives at most 1 in either direction.
            inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

            joystickImg.anchoredPosition = new Vector3(inputVector.x * (bgImg.sizeDelta.x / 3), 0);
        }
    }

    public virtual void OnPointerDown(PointerEventData ped) {
        OnDrag(ped);
    }

    public virtual void OnPointerUp(PointerEventData ped) {
        inputVector = Vector3.zero;
        joystickImg.anchoredPosition = Vector3.zero;
    }

    public float Horizontal() {
        if (inputVector.x > 0)
            return 1f;
        else if (inputVector.x < 0)
            return -1f;
        else
            return Input.GetAxisRaw("Horizontal");
    }
}
