/// <summary>
/// Four facing directions, numbered 0 to 3 in declared order.
/// </summary>
public enum FacingDirection
{
    Up,
    Down,
    Left,
    Right
}
