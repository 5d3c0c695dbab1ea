/// <summary>
/// Names the alignment choices: none, one of four sides, or horizontal centre.
/// </summary>
public enum AlignSide
{
    None,
    Up,
    Down,
    Left,
    Right,
    HorizontalCenter
}
