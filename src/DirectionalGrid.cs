/*
 * Grid cell that pushes each newly arrived ball one step in its set direction after a short delay,
 * and shows that direction with an arrow. FixedUpdate spots arrivals by comparing the ball with
 * the one seen last step, and a coroutine does the move unless an undo is running. Static helpers
 * walk cells along a direction.
 */
using UnityEngine;
using System.Collections;

public class DirectionalGrid : Grid {

    public Direction direction;
    public GameObject arrow;
    public GameObject rotateableRing;
    public bool rotateable = false;
    Grid neighbourGrid;
    BallScript previousNeighbourBall;

    // Use this for initialization
    void Start () {
        // Looked up once, so later direction changes leave it pointing the old way.
        neighbourGrid = GetGrid(direction);
        SetDirection(arrow, direction);
        base.Start();
	}

   

    void FixedUpdate() {

        // True only on the first step a different ball sits here, so each arrival starts one
        // delayed move.
        if (ball != null && previousBall != ball) {
            GameController.Instance.TempLockMovement();
            
            StartCoroutine(BallMovementDelay(ball));
        }

        if (neighbourGrid != null) {
            previousNeighbourBall = neighbourGrid.ball;
        }
        // Without this, every step would start another move for the same ball.
        previousBall = ball;
    }

    IEnumerator BallMovementDelay(BallScript delayedBall) {
        yield return new WaitForSeconds(0.2f);

        // Checked after the wait, so an undo or rotation during the delay changes the outcome.
        if (GameController.Instance.undoing == false && delayedBall.CanMove(direction)) {
            delayedBall.Move(direction);

            GameController.Instance.PlayBallSound();
        }
        
    }


    /// <summary>
    /// Right 0, Up 90, Left 180, Down 270 degrees about z; other values leave the rotation
    /// unchanged.
    /// </summary>
    public static void SetDirection(GameObject arrow, Direction direction) {
        if (direction == Direction.Right) {
            arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        } else if (direction == Direction.Up) {
            arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        } else if (direction == Direction.Left) {
            arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
        } else if (direction == Direction.Down) {
            arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
        }
    }

    public void SetDirection(Direction newDirection) {
        direction = newDirection;
        SetDirection(arrow, direction);
    }

    /// <summary>
    /// The field changes at once while the half-second turn still runs.
    /// </summary>
    public void SetDirectionWithAnimation(Direction newDirection) {
        direction = newDirection;

        if (direction == Direction.Right) {
            iTween.RotateTo(arrow, Quaternion.Euler(new Vector3(0, 0, 0)).eulerAngles, 0.5f);
            iTween.RotateTo(rotateableRing, Quaternion.Euler(new Vector3(0, 0, 0)).eulerAngles, 0.5f);

        } else if (direction == Direction.Up) {
            iTween.RotateTo(arrow, Quaternion.Euler(new Vector3(0, 0, 90)).eulerAngles, 0.5f);
            iTween.RotateTo(rotateableRing, Quaternion.Euler(new Vector3(0, 0, 90)).eulerAngles, 0.5f);

        } else if (direction == Direction.Left) {
            iTween.RotateTo(arrow, Quaternion.Euler(new Vector3(0, 0, 180)).eulerAngles, 0.5f);
            iTween.RotateTo(rotateableRing, Quaternion.Euler(new Vector3(0, 0, 180)).eulerAngles, 0.5f);

        } else if (direction == Direction.Down) {
            iTween.RotateTo(arrow, Quaternion.Euler(new Vector3(0, 0, 270)).eulerAngles, 0.5f);
            iTween.RotateTo(rotateableRing, Quaternion.Euler(new Vector3(0, 0, 270)).eulerAngles, 0.5f);

        }
    }

    /// <summary>
    /// Turns a quarter counterclockwise, e.g. Up at 90 degrees becomes Left at 180.
    /// </summary>
    public void Rotate() {
        if (direction == Direction.Up) {
            SetDirectionWithAnimation(Direction.Left);
        } else if (direction == Direction.Left) {
            SetDirectionWithAnimation(Direction.Down);
        } else if (direction == Direction.Down) {
            SetDirectionWithAnimation(Direction.Right);
        } else if (direction == Direction.Right) {
            SetDirectionWithAnimation(Direction.Up);
        }
    }

    /// <summary>
    /// Starts at the neighbour, not grid itself; e.g. neighbours full, full, empty returns the
    /// third, and null if the line ends first.
    /// </summary>
    public static Grid GetEmptyGridInDirection(Grid grid, Direction direction) {
        Grid start = grid.GetGrid(direction);

        for (Grid check = start; check != null; check = check.GetGrid(direction)) {
            if (check.ball == null) {
                return check;
            }
        }

        return null;
    }

    /// <summary>
    /// Scans past gaps to the line's end and keeps the last directional cell holding a ball; null
    /// if none.
    /// </summary>
    public static DirectionalGrid GetFurthestDirectionalGrid(Grid grid, Direction direction) {
        Grid start = grid.GetGrid(direction);
        Grid tempGrid = null;

        for (Grid check = start; check != null; check = check.GetGrid(direction)) {
            if (check is DirectionalGrid) {
                if (check.ball != null) {
                    tempGrid = check;
                }
            }
        }
        return ((DirectionalGrid)tempGrid);
    }
}
