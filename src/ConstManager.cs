/// <summary>
/// A static read-only array of gameplay hint strings; the reference is fixed, but its elements can
/// still be reassigned.
/// </summary>
public static class ConstManager
{
    public static readonly string[] TIPS =
    {
        "Hold the attack button to chain a combo.",
        "Dash through enemies to escape a surrounded spot.",
        "Skills knock enemies down; use them when a crowd closes in.",
        "Walk right to start the next wave.",
        "Lure the buffalo into a stone to stun it.",
        "Archers and casters back away; chase them to the edge.",
    };
}
