/// <summary>
/// States of the buffalo enemy, with its dash split into start, dashing and end.
/// </summary>
public enum BuffaloState
{
    Idle,
    Move,
    Attack,
    StartDash,
    Dashing,
    EndDash,
    Throw,
    Skill,
    Stun,
    Death
}
