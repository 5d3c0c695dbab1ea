/// <summary>
/// Move directions; an identifier modulo 4 casts to the first four.
/// </summary>
public enum Direction
{
    Right,
    Up,
    Left,
    Down,
    Other
}
