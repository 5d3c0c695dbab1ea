/*
 * Maps each of the four directions to its opposite; any other value, such as Other, yields
 * Direction.Other.
 */
using UnityEngine;

public static class DirectionExtension
{
	public static Direction Opposite(this Direction direction)
	{
		if (direction == Direction.Down)
			return Direction.Up;
		if (direction == Direction.Up)
			return Direction.Down;
		if (direction == Direction.Right)
			return Direction.Left;
		if (direction == Direction.Left)
			return Direction.Right;
		
		return Direction.Other;
	}
}
