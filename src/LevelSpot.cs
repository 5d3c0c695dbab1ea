/*
 * Binds one grid spot to a cell of GameController's level data, paints it with the editor's
 * current tool and shows the cell's sprites. Each cell packs three decimal digits: the hundreds
 * pick the grid sprite, the tens the ball sprite, and the units the identifier. On directional
 * holes the identifier modulo 4 turns the arrow. Spots register in a static list that LevelEditor
 * clears in Awake, so UpdateAllLooks refreshes the spots of the current scene.
 */
using UnityEngine;

public class LevelSpot : MonoBehaviour {
	
	public int positionX;
	public int positionY;
	
	public tk2dSprite ballSprite;
	public tk2dSprite gridSprite;

	public static System.Collections.Generic.List<LevelSpot> list = new System.Collections.Generic.List<LevelSpot>();

	void Start () {
		list.Add(this);
		
		// Spots sit 80 units apart around the center: x = -320 gives column 0 and x = 280 column
		// 7, while y = 240 gives row 0 and y = -320 row 7.
		positionY = (int)Mathf.Floor(transform.localPosition.x / 80) + 4;
		positionX = 3 - (int)Mathf.Floor(transform.localPosition.y / 80);
		name = "Level Spot " + positionX + "-" + positionY;
		// The child named "Level Ball" becomes the ball sprite; any other child becomes the grid
		// sprite.
		foreach (Transform child in transform) {
			if (child.name == "Level Ball") {
				ballSprite = child.GetComponent<tk2dSprite>();
			} else {
				gridSprite = child.GetComponent<tk2dSprite>();
			}
		}
	}
	
	public static void UpdateAllLooks() {
		foreach (LevelSpot spot in list) {
			spot.UpdateLook();
		}
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Returns the nth decimal digit counting from 1 at the units, so GetNthDigit(345, 2) is 34 %
	/// 10 = 4.
	/// </summary>
	public static int GetNthDigit(int number, int n) {
		number /= (int) Mathf.Pow(10, n-1);
		return number % 10;
	}
	
	public void ChangeLook() {
	
		SpotType t = LevelEditor.Instance.paint;
		
	 	if (t == SpotType.BlackBall || t == SpotType.WhiteBall || t == SpotType.RedBall || t == SpotType.BlueBall || t == SpotType.NoBall) {
			// Ball tools replace the tens digit's part with the tool's value. A cell whose
			// hundreds digit is 1 then moves to 2, so 1xy becomes 2xy, unless the tool is NoBall.
			int ballTypeDigit = GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 2) * 10;
			GameController.Instance.levelInfo.data[positionX, positionY] = GameController.Instance.levelInfo.data[positionX, positionY] - ballTypeDigit + (int)t;
			
			int holeTypeDigit = GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 3) * 100;
			if (holeTypeDigit == 100 && t != SpotType.NoBall) {
				GameController.Instance.levelInfo.data[positionX, positionY] = GameController.Instance.levelInfo.data[positionX, positionY] - holeTypeDigit + 200;
			}
		} else {
			// Hole tools replace the hundreds digit's part with the tool's value; NoHole also
			// resets the tens digit to 1.
			int holeTypeDigit = GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 3) * 100;
			GameController.Instance.levelInfo.data[positionX, positionY] = GameController.Instance.levelInfo.data[positionX, positionY] - holeTypeDigit + (int)t;
			
			if (t == SpotType.NoHole) {
				int ballTypeDigit = GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 2) * 10;	
				GameController.Instance.levelInfo.data[positionX, positionY] = GameController.Instance.levelInfo.data[positionX, positionY] - ballTypeDigit + 10;
			}
		}
		
		// Whatever the tool, the units digit is replaced by LevelEditor.id, so a cell ending in 0
		// ends in 3 when id is 3.
		GameController.Instance.levelInfo.data[positionX, positionY] = GameController.Instance.levelInfo.data[positionX, positionY] - GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 1) + LevelEditor.id;
		
		UpdateLook();
		
	}
	
	void UpdateLook() {
		
		// Hundreds digits 4 and 5 show the arrow child, white or green, turned by the units digit
		// modulo 4. Digits 1 to 3 hide it, and a digit outside 1 to 5 leaves the sprite unchanged.
		if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 3) == 1) {
			gridSprite.spriteId = gridSprite.GetSpriteIdByName("oval");
			gridSprite.gameObject.transform.GetChild(0).gameObject.SetActive (false);
		} else if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 3) == 2) {
			gridSprite.spriteId = gridSprite.GetSpriteIdByName("Hole-Empty");
			gridSprite.gameObject.transform.GetChild(0).gameObject.SetActive (false);
		}
		
		if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 3) == 3) {
			gridSprite.spriteId = gridSprite.GetSpriteIdByName("Goal-Full");
			gridSprite.gameObject.transform.GetChild(0).gameObject.SetActive (false);
		}
		
		if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 3) == 4) {
			gridSprite.spriteId = gridSprite.GetSpriteIdByName("Dash-Hole-Empty");
			gridSprite.gameObject.transform.GetChild(0).gameObject.SetActive (true);
			gridSprite.gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().color = Color.white;
			DirectionalGrid.SetDirection(gridSprite.gameObject.transform.GetChild(0).gameObject, (Direction) (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 1) % 4));
		}
		
		if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 3) == 5) {
			gridSprite.spriteId = gridSprite.GetSpriteIdByName("Dash-Hole-Empty-Rotateable");
			gridSprite.gameObject.transform.GetChild(0).gameObject.SetActive (true);
			gridSprite.gameObject.transform.GetChild(0).gameObject.GetComponent<tk2dSprite>().color = Color.green;
			DirectionalGrid.SetDirection(gridSprite.gameObject.transform.GetChild(0).gameObject, (Direction) (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 1) % 4));
		}
		
		// Tens digits 1 to 5 choose the ball sprite; any other value keeps the current one.
		if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 2) == 1) {
			ballSprite.spriteId = ballSprite.GetSpriteIdByName("oval");
		} else if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 2) == 2) {
			ballSprite.spriteId = ballSprite.GetSpriteIdByName("Ball-White");
		} else if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 2) == 3) {
			ballSprite.spriteId = ballSprite.GetSpriteIdByName("Ball-Black");
		} else if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 2) == 4) {
			ballSprite.spriteId = ballSprite.GetSpriteIdByName("Ball-Red");
		} else if (GetNthDigit(GameController.Instance.levelInfo.data[positionX,positionY], 2) == 5) {
			ballSprite.spriteId = ballSprite.GetSpriteIdByName("Ball-Blue");
		}
		
	}
	
}
