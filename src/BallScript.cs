/*
 * Moves balls across a board of linked Grid cells, where each ball records its cell and each cell
 * points back to its ball. Move pushes the whole run of touching balls one cell, starting with the
 * farthest, and gives each ball a staggered delay. DelayedMovement then sets targetPos and resets
 * timeCounter, which opens a 0.6 second window in which Update eases the object toward that target
 * with iTween. After a push, Move may start a follow-up move of a ball found through
 * DirectionalGrid on the perpendicular axis.
 */
using UnityEngine;
using System.Collections;

public class BallScript : MonoBehaviour {

	/// <summary>
	/// Stagger per ball in a push: with three touching balls, Move gives them delays of 0.105, 0.07
	/// and 0.035 seconds, farthest first.
	/// </summary>
	public const float delay = 0.035f;

	public static int NumberOfBlueBallsMovedAtOnce = 0;
	public float ownDelay = 0;
	
	public Vector3 targetPos;
	/// <summary>
	/// Update animates only while this is below 0.6, so the value of 0.6 set in Start keeps a new
	/// ball still until a move resets it to 0.
	/// </summary>
	public float timeCounter;
	Queue positionQueue;

	public Grid grid;

	// Use this for initialization
	void Start () {
		timeCounter = 0.6f;
	}

	void Awake()
	{
		iTween.Init(gameObject);
		positionQueue = new Queue();
	}

	public Grid GetGrid()
	{
		return grid;
	}

	/// <summary>
	/// Links the ball and cell both ways before animating, so HasBall and CanMove see the ball in
	/// its new cell at once.
	/// </summary>
	public void SetGrid(Grid newGrid)
	{
		grid = newGrid;
		grid.ball = this;
		SetPosition();
	}

	// Update is called once per frame
	void Update () {
		if (timeCounter < 0.6f)
		{
			iTween.MoveUpdate(gameObject, targetPos, 0.6f);
			timeCounter += Time.deltaTime;
		}
	}

	/// <summary>
	/// Tweens back to the centre of the current cell over 0.2 seconds and restores unit scale; with
	/// no cell set it does nothing.
	/// </summary>
	public void ReturnToPosition()
	{
		if (grid != null)
		{
			targetPos = new Vector3(grid.transform.position.x, grid.transform.position.y, -1);
			iTween.MoveTo(gameObject, targetPos, 0.2f);
			iTween.ScaleTo(gameObject, Vector3.one, 0.2f);
		}
	}

	public void SetPosition()
	{
		StartCoroutine(DelayedMovement());
	}

	/// <summary>
	/// Waits ownDelay before picking the target, so the balls in one push start moving one after
	/// another.
	/// </summary>
	public IEnumerator DelayedMovement()
	{
		yield return new WaitForSeconds(ownDelay);
		targetPos = new Vector3(grid.transform.position.x, grid.transform.position.y, -1);
		timeCounter = 0;
	}

	/// <summary>
	/// Walks along the links and succeeds at the first empty cell, so a full line that ends at the
	/// board edge returns false; Direction.Other returns false.
	/// </summary>
	public virtual bool CanMove(Direction direction)
	{

		Grid tempGrid = grid;
		
		if (direction == Direction.Right)
		{
			while (tempGrid.right != null)
			{
				if (tempGrid.right.ball == null)
					return true;
				tempGrid = tempGrid.right;
			}
			return false;
		}
		if (direction == Direction.Left)
		{
			while (tempGrid.left != null)
			{
				if (tempGrid.left.ball == null)
					return true;
				
				tempGrid = tempGrid.left;
			}
			return false;
		}
		if (direction == Direction.Up)
		{
			while (tempGrid.up != null)
			{
				if (tempGrid.up.ball == null)
					return true;
				
				tempGrid = tempGrid.up;
			}
			return false;
		}
		if (direction == Direction.Down)
		{
			while (tempGrid.down != null)
			{
				if (tempGrid.down.ball == null)
					return true;
				
				tempGrid = tempGrid.down;
			}
			
			return false;
		}
		return false;
	}

	/// <summary>
	/// Expects CanMove to have returned true for the same direction: the push ends at the first
	/// empty cell, and Shift needs that cell to exist.
	/// </summary>
	public virtual void Move(Direction direction)
	{
		Grid tempGrid = grid;

		BallScript tempBallPointer = this;
		BallScript firstBallPointer = null;
		int ballsBeforeShift = 0;

		// Counts the run of touching balls and leaves firstBallPointer on the farthest one.
		while (tempBallPointer != null)
		{
			ballsBeforeShift++;
			firstBallPointer = tempBallPointer;
			tempBallPointer = tempBallPointer.HasBall(direction);
		}

		while (ballsBeforeShift > 0)
		{
			// Reads the next ball back before shifting, because after Shift the vacated cell would
			// read as empty.
			tempBallPointer = firstBallPointer.HasBall(direction.Opposite());
			firstBallPointer.Shift(direction);
			firstBallPointer.ownDelay = delay * ballsBeforeShift;
			StartCoroutine(firstBallPointer.DelayedMovement());
			firstBallPointer.timeCounter = 0;
			
			ballsBeforeShift--;
			firstBallPointer = tempBallPointer;

		}
		// tempGrid still holds the cell this ball started in, so the perpendicular search starts
		// there; the first side that matches ends the method, even when its ball cannot move.
		DirectionalGrid directionalGrid;
		// 1 for up or down
		if (direction == Direction.Up || direction == Direction.Down)
		{
			directionalGrid = DirectionalGrid.GetFurthestDirectionalGrid(tempGrid, Direction.Right);
			if (directionalGrid != null)
			{
				if (directionalGrid.direction == Direction.Left)
				{
					if (directionalGrid.ball.CanMove(Direction.Left))
						directionalGrid.ball.Move(Direction.Left);
					return;
				}
			}
			directionalGrid = DirectionalGrid.GetFurthestDirectionalGrid(tempGrid, Direction.Left);
			if (directionalGrid != null)
			{
				if (directionalGrid.direction == Direction.Right)
				{
					if (directionalGrid.ball.CanMove(Direction.Right))
						directionalGrid.ball.Move(Direction.Right);
					return;
				}
			}
		}
		// 2 for right or left
		else if (direction == Direction.Right || direction == Direction.Left)
		{
			directionalGrid = DirectionalGrid.GetFurthestDirectionalGrid(tempGrid, Direction.Up);
			if (directionalGrid != null)
			{
				if (directionalGrid.direction == Direction.Down)
				{
					if (directionalGrid.ball.CanMove(Direction.Down))
						directionalGrid.ball.Move(Direction.Down);
					return;
				}
			}
			directionalGrid = DirectionalGrid.GetFurthestDirectionalGrid(tempGrid, Direction.Down);
			if (directionalGrid != null)
			{
				if (directionalGrid.direction == Direction.Up)
				{
					if (directionalGrid.ball.CanMove(Direction.Up))
						directionalGrid.ball.Move(Direction.Up);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Steps one cell along the link and clears the old cell through the reverse link, which relies
	/// on neighbouring cells linking to each other both ways.
	/// </summary>
	public virtual void Shift(Direction direction)
	{
		// Button Right
		if (direction == Direction.Right)
		{
			grid = grid.right;
			grid.ball = this;
			grid.left.ball = null;
		}
		// Button Left
		else if (direction == Direction.Left)
		{
			grid = grid.left;
			grid.ball = this;
			grid.right.ball = null;
		}
		// Button Up
		else if (direction == Direction.Up)
		{
			grid = grid.up;
			grid.ball = this;
			grid.down.ball = null;
		}
		// Button Down
		else if (direction == Direction.Down)
		{
			grid = grid.down;
			grid.ball = this;
			grid.up.ball = null;
		}
	}

	/// <summary>
	/// Returns the ball in the adjacent cell, or null when that cell is empty, lies past the edge,
	/// or the direction is Other.
	/// </summary>
	public BallScript HasBall(Direction direction)
	{
		if (direction == Direction.Right)
		{
			if (grid.right != null)
				return grid.right.ball;
			else return null;
		}
		else if (direction == Direction.Left)
		{
			if (grid.left != null)
				return grid.left.ball;
			else return null;
		}
		else if (direction == Direction.Up)
		{
			if (grid.up != null)
				return grid.up.ball;
			else return null;
		}
		else if (direction == Direction.Down)
		{
			if (grid.down != null)
				return grid.down.ball;
			else return null;
		}
		return null;
	}
}
