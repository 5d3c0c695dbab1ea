/// <summary>
/// The parts of a cell value: hole kinds are the hundreds, ball kinds the tens.
/// </summary>
public enum SpotType
{
    NoHole = 100,
    Hole = 200,
    Goal = 300,
    ArrowHole = 400,
    RotateableArrowHole = 500,
    NoBall = 10,
    WhiteBall = 20,
    BlackBall = 30,
    RedBall = 40,
    BlueBall = 50
}
