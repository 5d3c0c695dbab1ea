using UnityEngine;

/// <summary>
/// One hole of the board: the ball on it and the neighbouring holes (null at a gap or the edge).
/// </summary>
public class Grid : MonoBehaviour
{
    public BallScript ball;
    public Grid right;
    public Grid left;
    public Grid up;
    public Grid down;
    public BallScript previousBall;
    public bool goal;

    protected void Start()
    {
        // A ball that starts on a goal has not arrived, so it does not flash.
        previousBall = ball;
    }

    void Update()
    {
        // Only goals track arrivals here; an arrow hole tracks its own in FixedUpdate.
        if (goal)
        {
            if (ball != null && ball != previousBall
                && (ball.tag == "WhiteBall" || ball.tag == "RedBall" || ball.tag == "BlueBall"))
            {
                GameController.Instance.FlashAtPosition(transform.position);
            }
            previousBall = ball;
        }
    }

    public Grid GetGrid(Direction direction)
    {
        switch (direction)
        {
            case Direction.Right:
                return right;
            case Direction.Up:
                return up;
            case Direction.Left:
                return left;
            case Direction.Down:
                return down;
        }
        return null;
    }
}
