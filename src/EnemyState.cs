/// <summary>
/// Enemy states; KnockDown is the airborne phase and KnockUp begins on landing.
/// </summary>
public enum EnemyState
{
    Idle,
    Move,
    MoveBack,
    Attack,
    Behit,
    KnockDown,
    KnockUp,
    Throwing,
    Jumping,
    Borning,
    Death
}
