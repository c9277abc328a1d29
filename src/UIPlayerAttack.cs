/*
 * On-screen attack button. Pressing plays the down animation and makes Update call the player's
 * ButtonAttack every frame until release, which plays the up animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPlayerAttack : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
    private Animator m_Animator;
    private PlayerController player;

    private bool isPressing;

    private void Start() {
        m_Animator = GetComponent<Animator>();
        player = PlayerController.instance;
    }

    private void Update() {
        // Runs once per frame while held, so holding the button keeps calling ButtonAttack.
        if (isPressing)
            player.ButtonAttack();
    }

    public void OnPointerDown(PointerEventData eventData) {
        isPressing = true;
        m_Animator.Play("UIAttackDown", 0, 0f);
    }

    public void OnPointerUp(PointerEventData eventData) {
        isPressing = false;
        m_Animator.Play("UIAttackUp", 0, 0f);
    }
}
