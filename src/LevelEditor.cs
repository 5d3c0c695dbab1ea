/*
 * Runs the in-game level editor. Holding the mouse over a collider tagged "Spot" paints the
 * current SpotType through LevelSpot.ChangeLook, and holding it over a "Tool" collider selects one
 * through LevelTool.ChangeTool. The other methods switch between testing and building, step the
 * hole identifier and mail the level.
 */
using UnityEngine;

public class LevelEditor : MonoBehaviour {

	public GameObject blocker;
	
	public static int id = 0;
	public tk2dTextMesh idTextMesh;
	public GameObject directionalHoleArrow;

	private static LevelEditor instance = null;
	
	public SpotType paint = SpotType.Hole;
	
	void Awake() {
		instance = this;
		// LevelSpot.list is static and outlives scenes, so it is emptied here before the spots'
		// Start calls register the new ones.
		LevelSpot.list = new System.Collections.Generic.List<LevelSpot>();
	}
	
	public static LevelEditor Instance {
		get {
			return instance;
		}
	}

	void Start () {
	}
		
	/// <summary>
	/// Mouse button state gates the read, and the mouse position stands for the first touch too, so
	/// this works with a mouse as on a phone.
	/// </summary>
	void Update () {
		
		// The button is checked as held rather than pressed, so dragging over spots paints each
		// one and a held spot is repainted every frame.
		if (Input.GetMouseButton(0)) {

			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	    
			if (Physics.Raycast(ray, out hit, 300) )
			{
				if (hit.collider.gameObject.tag == "Spot") {
					
					hit.collider.gameObject.SendMessage("ChangeLook");
					
					// The level data's moves and time strings and both live counters are zeroed,
					// so no played result stays with an edited layout.
					GameController.Instance.levelInfo.time = "0";
					GameController.Instance.levelInfo.moves = "0";
					GameController.Instance.SetupNumberOfMoves(0);
					GameController.Instance.SetupTimeCount(0f);
				}
				
				else if (hit.collider.gameObject.tag == "Tool") {
					
					hit.collider.gameObject.SendMessage("ChangeTool");	
					
				}
			}
		
		}
		
	}
	
	private string emailTo = "leveldesigner@mail.example";
	
	void OnGUI() {
	}

	void TryLevel() {
		// Testing shows the blocker and restarts play; BuildLevel clears the level assets, hides
		// the blocker and pauses.
		blocker.SetActive(true);
		GameController.Instance.Restart();
	}
	
	void BuildLevel() {
		LevelBuilder.Instance.DestroyLevelAssets();
		blocker.SetActive(false);
		GameController.Instance.PauseGame();
	}

	void IncrementIdentifier() {
		// The identifier cycles 0 to 7, and its value modulo 4 sets the arrow, so 5 shows Up just
		// like 1.
		id = (id + 1) % 8;
		idTextMesh.text = id.ToString();
		idTextMesh.Commit();
		
		if (id % 4 == 0) {
			DirectionalGrid.SetDirection(directionalHoleArrow, Direction.Right);
		} else if (id % 4 == 1) {
			DirectionalGrid.SetDirection(directionalHoleArrow, Direction.Up);
		} else if (id % 4 == 2) {
			DirectionalGrid.SetDirection(directionalHoleArrow, Direction.Left);
		} else if (id % 4 == 3) {
			DirectionalGrid.SetDirection(directionalHoleArrow, Direction.Down);
		}
	}
	
	void SendLevel() {
		Application.CaptureScreenshot(Application.persistentDataPath + "\\screen.png");
		// Subject and body both carry the MD5 of the level text, followed by the current move
		// count, the remaining time and the screenshot path.
		Application.OpenURL("mailto:" + 
		                    emailTo + 
		                    "?subject=Mulled 2: " + 
		                    Md5.Md5Sum(LevelInfo.LevelToString(GameController.Instance.levelInfo.data)) + 
		                    "&body=" + 
		                    LevelInfo.LevelToString(GameController.Instance.levelInfo.data) + "\n\n\n" +
		                    Md5.Md5Sum(LevelInfo.LevelToString(GameController.Instance.levelInfo.data)) + 
		                    "\n\nMoves: " + GameController.Instance.numberOfMoves +
			                "\n\nTime: " + GameController.Instance.remainingTime +
		                    "&Attachment=" +
		                    Application.persistentDataPath + "\\screen.png");
	}
	
}
