/*
 * A ball with a twin reference and a numeric id; the id picks the shape sprite shown on each of
 * its child objects.
 */
using UnityEngine;

public class BlueBallScript : BallScript {

	public static bool lockTwinMovement = false;

	public BlueBallScript blueBallTwin;

	public int id;

	public void SetBlueBallTwin(GameObject twin)
	{
		blueBallTwin = twin.GetComponent<BlueBallScript>();
	}

	/// <summary>
	/// Ids 0 to 3 each pick a shape sprite for every direct child; any other id leaves the child
	/// sprites unchanged.
	/// </summary>
	public void SetID(int newID)
	{
		id = newID;
		foreach(Transform childTransform in transform)
		{
			if (id == 0)
				childTransform.GetComponent<tk2dSprite>().spriteId = childTransform.GetComponent<tk2dSprite>().GetSpriteIdByName("Ball-Shape-Circle");
			else if (id == 1)
				childTransform.GetComponent<tk2dSprite>().spriteId = childTransform.GetComponent<tk2dSprite>().GetSpriteIdByName("Ball-Shape-Square");
			else if (id == 2)
				childTransform.GetComponent<tk2dSprite>().spriteId = childTransform.GetComponent<tk2dSprite>().GetSpriteIdByName("Ball-Shape-Star");
			else if (id == 3)
				childTransform.GetComponent<tk2dSprite>().spriteId = childTransform.GetComponent<tk2dSprite>().GetSpriteIdByName("Ball-Shape-Triangle");
		}
	}

	/// <summary>
	/// Runs BallScript's Move non-virtually, skipping any override.
	/// </summary>
	public void UseBaseMove(Direction direction)
	{
		base.Move(direction);
	}
}
