/// <summary>
/// Horizontal travel direction, or Idle when not walking, used by both the player and enemies.
/// </summary>
public enum MoveState
{
    Idle,
    Left,
    Right
}
