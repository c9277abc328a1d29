/*
 * Singleton link between UI controls and PlayerController. Button handlers forward to the player's
 * Button methods, and CoolDown methods start a fill on a mask image. Update advances each active
 * fill from 0 to 1 over that action's cooldown time from PlayerManager. It then resets the fill to
 * 0, clears the flag and calls the player's matching Can method. The instance is set in Awake, and
 * the other singletons are read in Start, so they must exist by then.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerController : MonoBehaviour {
    public static UIPlayerController instance;
    
    PlayerController player;
    PlayerManager manager;

    [SerializeField]
    private Player data;
    [SerializeField]
    private Image mashDash;
    [SerializeField]
    private Image mashSkill1;
    [SerializeField]
    private Image mashSkill2;
    [SerializeField]
    private Image mashSkill3;
    [SerializeField]
    private Image healthBar;

    private bool isCoolDownDash,
        isCoolDownSkill1,
        isCoolDownSkill2,
        isCoolDownSkill3;

    private void Awake() {
        instance = this;
    }

    void Start() {
        player = PlayerController.instance;
        manager = PlayerManager.instance;
    }

    private void Update() {
        if (isCoolDownDash) {
            // Adding deltaTime divided by the cooldown fills the mask in that many seconds. For
            // example, a 2 s cooldown at 60 fps adds about 0.0083 per frame and reaches 1 after
            // 120 frames.
            mashDash.fillAmount += 1.0f / manager.timeCoolDownDash * Time.deltaTime;
            if (mashDash.fillAmount >= 1) {
                // Emptied so the mask shows nothing until the next CoolDownDash call.
                mashDash.fillAmount = 0;
                isCoolDownDash = false;
                player.CanDash();
            }
        }

        if (isCoolDownSkill1) {
            mashSkill1.fillAmount += 1.0f / manager.timeCoolDownSkill1 * Time.deltaTime;
            if (mashSkill1.fillAmount >= 1) {
                mashSkill1.fillAmount = 0;
                isCoolDownSkill1 = false;
                player.CanSkill1();
            }
        }

        if (isCoolDownSkill2) {
            mashSkill2.fillAmount += 1.0f / manager.timeCoolDownSkill2 * Time.deltaTime;
            if (mashSkill2.fillAmount >= 1) {
                mashSkill2.fillAmount = 0;
                isCoolDownSkill2 = false;
                player.CanSkill2();
            }
        }

        if (isCoolDownSkill3) {
            mashSkill3.fillAmount += 1.0f / manager.timeCoolDownSkill3 * Time.deltaTime;
            if (mashSkill3.fillAmount >= 1) {
                mashSkill3.fillAmount = 0;
                isCoolDownSkill3 = false;
                player.CanSkill3();
            }
        }
    }

    public void Attack() {
        player.ButtonAttack();
    }

    public void Dash() {
        player.ButtonDash();
    }

    public void Skill1() {
        player.ButtonSkill1();
    }

    public void Skill2() {
        player.ButtonSkill2();
    }

    public void Skill3() {
        player.ButtonSkill3();
    }

    /// <summary>
    /// A repeat call during a cooldown only sets the flag again, so the fill goes on from its
    /// current amount instead of restarting.
    /// </summary>
    public void CoolDownDash() {
        isCoolDownDash = true;
    }

    public void CoolDownSkill1() {
        isCoolDownSkill1 = true;
    }

    public void CoolDownSkill2() {
        isCoolDownSkill2 = true;
    }

    public void CoolDownSkill3() {
        isCoolDownSkill3 = true;
    }

    /// <summary>
    /// health goes straight into fillAmount, so it is expected as a 0 to 1 fraction; Image clamps
    /// values outside that range.
    /// </summary>
    public void UpdateHealthBar(float health) {
        healthBar.fillAmount = health;
    }
}
