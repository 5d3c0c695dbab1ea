using UnityEngine;

/// <summary>
/// A red ball; its twin slides the opposite way.
/// </summary>
public class RedBallScript : BallScript
{
    public RedBallScript redBallTwin;
}
