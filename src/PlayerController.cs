/*
 * Every input handler and hit reaction first checks the private PlayerState: only Idle, Move and
 * Attack accept new actions, and only Idle and Move walk. Animation events end attacks, staggers
 * and skills, while dash and knock-down end on timers. Each of these returns to Idle only if its
 * own state still holds, so a later state is never overwritten. The cool-down flags go back to
 * true only through the public Can* calls. The tuning comes from the PlayerManager on the same
 * object, read in Awake.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Player movement and actions: walking within the clamps, the attack combo, dash with ghosts,
/// three skills on cool-down, and the reactions to being hit.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. Enemy controllers read the player through it on each spawn.
    /// </summary>
    public static PlayerController instance;

    private enum PlayerState { Idle, Move, Attack, Dash, Skill, Hurt, KnockDown, Death }

    [SerializeField] private GameObject ghostPrefab;
    [SerializeField] private GameObject skill3Prefab;
    /// <summary>
    /// Dash length in seconds; a dash ends sooner if another state takes over.
    /// </summary>
    [SerializeField] private float timeDash = 0.25f;
    /// <summary>
    /// Seconds between ghosts, with at most one ghost per frame. With the defaults, ghosts fall at
    /// 0, 0.05, 0.10, 0.15 and 0.20 s, at most five.
    /// </summary>
    [SerializeField] private float timeGhost = 0.05f;
    /// <summary>
    /// Spacing between successive skill-3 waves along the facing direction.
    /// </summary>
    [SerializeField] private float distanceSkill3 = 4f;

    private PlayerState state;
    public MoveState moveState;

    /// <summary>
    /// 1-based hit of the attack combo.
    /// </summary>
    public int curAttack;
    public int curSkill1;
    /// <summary>
    /// How many skill-3 waves have been sent, and where the last one is headed; the next wave
    /// starts at that target.
    /// </summary>
    private int curSkill3;
    private Vector3 skill3Target;

    /// <summary>
    /// World-x bounds enforced every frame, copied from the camera by SetClampMove.
    /// </summary>
    public float clampXLeft;
    public float clampXRight;

    private bool isFacingRight = true;
    private bool isAttackDone = true;
    /// <summary>
    /// End time of the last hit; a longer gap than timeResetCombo restarts the combo at hit 1.
    /// </summary>
    private float timeOutAttack;
    /// <summary>
    /// Walking input reads as zero until Time.time reaches this.
    /// </summary>
    private float timeBound;

    private bool canDash = true;
    private bool canSkill1 = true;
    private bool canSkill2 = true;
    private bool canSkill3 = true;

    /// <summary>
    /// Last state name played, handed to ghosts along with its progress.
    /// </summary>
    private string curAnimation;

    private Player data;
    private Transform m_Transform;
    private Rigidbody m_Rigidbody;
    private Animator m_Animator;

    public Vector3 position
    {
        get { return m_Transform.position; }
    }

    private void Awake()
    {
        instance = this;
        m_Transform = transform;
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        data = GetComponent<PlayerManager>().data;
    }

    private void Start()
    {
        SetStateIdle();
    }

    private void Update()
    {
        if (state.In(PlayerState.Idle, PlayerState.Move))
        {
            Walk();
        }
        ClampPosition();
    }

    #region Move
    private void Walk()
    {
        // While the silk binds, input reads as 0, so the player stops and drops from Move to Idle.
        float horizontal = Time.time < timeBound ? 0 : UIPlayerMovement.instance.Horizontal();

        if (horizontal == 0)
        {
            // Vertical velocity is kept so gravity still applies.
            m_Rigidbody.velocity = new Vector3(0, m_Rigidbody.velocity.y, 0);
            if (state == PlayerState.Move)
            {
                SetStateIdle();
            }
            return;
        }

        SetFacing(horizontal > 0);
        moveState = horizontal > 0 ? MoveState.Right : MoveState.Left;
        // With horizontal 0.5 and speedMove 6, x velocity is 3 units per second.
        m_Rigidbody.velocity = new Vector3(horizontal * data.speedMove, m_Rigidbody.velocity.y, 0);
        if (state == PlayerState.Idle)
        {
            // Only the Idle-to-Move step plays the animation; playing it every frame would restart
            // Move at frame 0 each frame.
            state = PlayerState.Move;
            PlayAnimation("Move");
        }
    }

    private void SetFacing(bool isRight)
    {
        isFacingRight = isRight;
        // Zero rotation faces right for the player, the reverse of the enemies' convention.
        m_Transform.eulerAngles = isRight ? Vector3.zero : new Vector3(0, 180, 0);
    }

    private void ClampPosition()
    {
        Vector3 pos = m_Transform.position;
        // Position is only written back when out of bounds. Zeroing x velocity stops the body from
        // pushing against the edge.
        if (pos.x < clampXLeft || pos.x > clampXRight)
        {
            pos.x = Mathf.Clamp(pos.x, clampXLeft, clampXRight);
            m_Transform.position = pos;
            m_Rigidbody.velocity = new Vector3(0, m_Rigidbody.velocity.y, 0);
        }
    }

    public void SetClampMove()
    {
        // The values are copied, so later camera changes apply only after another call.
        clampXLeft = CameraFollow.instance.xLeft;
        clampXRight = CameraFollow.instance.xRight;
    }

    private float Facing()
    {
        return isFacingRight ? 1 : -1;
    }
    #endregion

    #region Attack
    /// <summary>
    /// Called every frame while the attack button is held, so a new hit starts only when the last
    /// one is over.
    /// </summary>
    public void ButtonAttack()
    {
        // isAttackDone keeps a held button from restarting a hit mid-animation. Dash, skills and
        // reactions set it true, so a cut-off hit does not lock attacks.
        if (!state.In(PlayerState.Idle, PlayerState.Move, PlayerState.Attack) || !isAttackDone)
        {
            return;
        }

        // With three dmgAttack entries, hits run 1, 2, 3, 1. A pause longer than timeResetCombo
        // after a hit also restarts the combo at 1.
        if (curAttack >= data.dmgAttack.Length || Time.time - timeOutAttack > data.timeResetCombo)
        {
            curAttack = 0;
        }
        curAttack++;

        state = PlayerState.Attack;
        isAttackDone = false;
        moveState = MoveState.Idle;
        m_Rigidbody.velocity = Vector3.zero;
        // Each hit moves the transform forward directly; ClampPosition in the same frame's Update
        // pulls it back if it passes a bound.
        m_Transform.position += Vector3.right * Facing() * data.distanceFowardAttack;
        // Animation states must be named Attack1 up to AttackN, where N is the length of
        // dmgAttack.
        PlayAnimation("Attack" + curAttack);
    }

    /// <summary>
    /// Called from the end of each attack animation.
    /// </summary>
    private void OutAttack()
    {
        isAttackDone = true;
        timeOutAttack = Time.time;
        // If a dash, skill or knock-down took over mid-hit, that state is left alone.
        if (state == PlayerState.Attack)
        {
            SetStateIdle();
        }
    }
    #endregion

    #region Dash
    public void ButtonDash()
    {
        if (!canDash || !state.In(PlayerState.Idle, PlayerState.Move, PlayerState.Attack))
        {
            return;
        }

        canDash = false;
        // canDash stays false until CanDash is called.
        UIPlayerController.instance.CoolDownDash();
        GamePlayManager.instance.IncDash();
        StartCoroutine(Dash());
    }

    private IEnumerator Dash()
    {
        state = PlayerState.Dash;
        // Clears the attack lock, because the attack animation being cut off will not reach its
        // end event.
        isAttackDone = true;
        PlayAnimation("Dash");

        float time = 0, nextGhost = 0;
        // Checking the state lets a knock-down or death end the dash at once. Velocity is
        // reapplied each frame with y forced to 0, so the dash ignores gravity.
        while (time < timeDash && state == PlayerState.Dash)
        {
            m_Rigidbody.velocity = new Vector3(Facing() * data.speedDash, 0, 0);
            if (time >= nextGhost)
            {
                SpawnGhost();
                nextGhost += timeGhost;
            }
            time += Time.deltaTime;
            yield return null;
        }

        if (state == PlayerState.Dash)
        {
            m_Rigidbody.velocity = Vector3.zero;
            SetStateIdle();
        }
    }

    private void SpawnGhost()
    {
        GameObject ghost = PoolManager.instance.ReuseActive(ghostPrefab);
        // The clip's normalized progress lets the ghost be posed at the same point of the current
        // animation.
        float time = m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        ghost.GetComponent<PlayerGhost>().Init(position, curAnimation, time);
    }

    public void CanDash()
    {
        canDash = true;
    }
    #endregion

    #region Skill
    public void ButtonSkill1()
    {
        // StartSkill runs only while canSkill1 holds, and the cool-down starts only if the state
        // allowed the skill.
        if (canSkill1 && StartSkill("Skill1"))
        {
            canSkill1 = false;
            // Stays 0 until the animation's first EnableSkill1 event sets the stage.
            curSkill1 = 0;
            UIPlayerController.instance.CoolDownSkill1();
        }
    }

    public void ButtonSkill2()
    {
        if (canSkill2 && StartSkill("Skill2"))
        {
            canSkill2 = false;
            UIPlayerController.instance.CoolDownSkill2();
        }
    }

    public void ButtonSkill3()
    {
        if (canSkill3 && StartSkill("Skill3"))
        {
            canSkill3 = false;
            // Must be 0 before PlaySkill3 so the first wave starts at the player.
            curSkill3 = 0;
            UIPlayerController.instance.CoolDownSkill3();
            PlaySkill3();
        }
    }

    private bool StartSkill(string name)
    {
        if (!state.In(PlayerState.Idle, PlayerState.Move, PlayerState.Attack))
        {
            return false;
        }

        state = PlayerState.Skill;
        isAttackDone = true;
        m_Rigidbody.velocity = Vector3.zero;
        GamePlayManager.instance.IncSkill();
        PlayAnimation(name);
        return true;
    }

    /// <summary>
    /// Receives the same animation event as PlayerEffect.EnableSkill1, so the skill-1 damage
    /// follows the stage whose hitbox is open.
    /// </summary>
    private void EnableSkill1(int index)
    {
        curSkill1 = index;
    }

    /// <summary>
    /// Sends the next skill-3 wave ahead of the last one, until numberSkill3 have gone. Each wave
    /// calls it again near its target.
    /// </summary>
    public void PlaySkill3()
    {
        // For example, with numberSkill3 3 and facing right from x 0, waves run 0 to 4, 4 to 8 and
        // 8 to 12; further calls return here.
        if (curSkill3 >= data.numberSkill3)
        {
            return;
        }

        // Later waves start at the previous target wherever the player has since gone, but the
        // direction uses the current facing.
        Vector3 start = curSkill3 == 0 ? position : skill3Target;
        curSkill3++;
        skill3Target = start + Vector3.right * (isFacingRight ? distanceSkill3 : -distanceSkill3);

        GameObject obj = Instantiate(skill3Prefab, start, Quaternion.identity);
        PlayerSkill3_Old skill = obj.GetComponent<PlayerSkill3_Old>();
        skill.targetPos = skill3Target;
        skill.isRight = isFacingRight;
        // The wave receives its 1-based index.
        skill.curSkill3 = curSkill3;
    }

    public void CanSkill1()
    {
        canSkill1 = true;
    }

    public void CanSkill2()
    {
        canSkill2 = true;
    }

    public void CanSkill3()
    {
        canSkill3 = true;
    }
    #endregion

    #region Reactions
    /// <summary>
    /// A short stagger; attacks, dash and skills are not interrupted.
    /// </summary>
    public void SetStateHurt()
    {
        if (state.In(PlayerState.Idle, PlayerState.Move))
        {
            state = PlayerState.Hurt;
            isAttackDone = true;
            m_Rigidbody.velocity = Vector3.zero;
            PlayAnimation("Hurt");
        }
    }

    public void SetStateKnockDown()
    {
        // A knock-down can cut an attack or a stagger, but not a dash, a skill or another
        // knock-down.
        if (state.In(PlayerState.Idle, PlayerState.Move, PlayerState.Attack, PlayerState.Hurt))
        {
            state = PlayerState.KnockDown;
            isAttackDone = true;
            m_Rigidbody.velocity = Vector3.zero;
            PlayAnimation("KnockDown");
            StartCoroutine(ResetKnockDown());
        }
    }

    private IEnumerator ResetKnockDown()
    {
        // This is timed rather than ended by the animation, and it does nothing if death or
        // another state has replaced the knock-down.
        yield return new WaitForSeconds(data.timeResetKnockDown);
        if (state == PlayerState.KnockDown)
        {
            SetStateIdle();
        }
    }

    /// <summary>
    /// No walking until the silk lets go.
    /// </summary>
    public void SetStateBound(float time)
    {
        // A new call replaces the end time: a value of 2 at Time.time 10 frees walking at 12.
        timeBound = Time.time + time;
    }

    public void SetStateDeath()
    {
        // Set from any state, and no method in this class leaves Death, because the timers and end
        // events all check their own state first.
        state = PlayerState.Death;
        m_Rigidbody.velocity = Vector3.zero;
        PlayAnimation("Death");
    }

    /// <summary>
    /// Called from the end of the hurt and skill animations.
    /// </summary>
    private void OutAnimToIdle()
    {
        // This check keeps a late event from a cut-off animation from pulling the player out of a
        // knock-down or death.
        if (state.In(PlayerState.Hurt, PlayerState.Skill))
        {
            SetStateIdle();
        }
    }
    #endregion

    private void SetStateIdle()
    {
        state = PlayerState.Idle;
        moveState = MoveState.Idle;
        PlayAnimation("Idle");
    }

    private void PlayAnimation(string name)
    {
        curAnimation = name;
        // A normalized time of 0 restarts the state even when it is already playing.
        m_Animator.Play(name, 0, 0f);
    }
}
