/*
 * Runs a one-time undo tutorial that advances on game events before it asks for clicks. Two
 * onMoveBallEvent notifications drive Step1 and Step2. Step2 pauses the game and shows the button
 * for Step3, and Step3 waits for the undo button itself before Step4 offers Close. Targets are
 * found by exact generated object names, so the board must contain them. Completion is saved under
 * "Cleared Undo" in Step4.
 */
using UnityEngine;

public class UndoTutorial : BaseTutorial
{
	public static UndoTutorial Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void PlayTutorial()
	{
		if (gameObject.activeInHierarchy && PlayerPrefs.GetInt("Cleared Undo")==0)
		{
			// The button is hidden because the first two steps advance on ball moves, not clicks.
			actionButton.gameObject.SetActive(false);
			ScreenManager.PopUp(this.gameObject);
			transform.localPosition = new Vector3(0,0,transform.localPosition.z);
			// The mask centres on the black ball while the content follows the white ball beside
			// it.
			ResizeMaskGap(2,0);
			MoveMaskTo(GameObject.Find("Ball: Black - Row: 3 Column: 2").transform.position.x,GameObject.Find("Ball: Black - Row: 3 Column: 2").transform.position.y);
			MoveContentTo(GameObject.Find("Ball: White - Row: 3 Column: 1").transform.position.x,GameObject.Find("Ball: White - Row: 3 Column: 1").transform.position.y);
			SetText("Move the white ball!");
			GameController.onMoveBallEvent += Step1;
		}
	}
	
	void Step1()
	{
		// Both positions are read again by name after the first move rather than reused from
		// PlayTutorial.
		MoveMaskTo(GameObject.Find("Ball: Black - Row: 3 Column: 2").transform.position.x,GameObject.Find("Ball: Black - Row: 3 Column: 2").transform.position.y);
		MoveContentTo(GameObject.Find("Ball: White - Row: 3 Column: 1").transform.position.x,GameObject.Find("Ball: White - Row: 3 Column: 1").transform.position.y);
		SetText("Move it once more.");
		GameController.onMoveBallEvent -= Step1;
		GameController.onMoveBallEvent += Step2;
	}
	
	void Step2()
	{
		MoveMaskTo(GameObject.Find("Row: 3 Column: 5 - Goal").transform.position.x,GameObject.Find("Row: 3 Column: 5 - Goal").transform.position.y);
		MoveContentTo(GameObject.Find("Row: 3 Column: 5 - Goal").transform.position.x,GameObject.Find("Row: 3 Column: 5 - Goal").transform.position.y);
		
		MoveTextTo(0,-200);
		ResizeMaskGap(0,0);
		
		SetText("Whoops, you locked the golden hole.");
		AlignTextToCenter();
		actionButton.gameObject.SetActive(true);
		SetActionButtonText("Help me!");
		GameController.onMoveBallEvent -= Step2;
		actionButton.OnClick+= Step3;
		// The game is paused until Close resumes it.
		GameController.Instance.PauseGame();
	}
	
	
	void Step3()
	{
		MoveMaskTo(UndoManager.Instance.undoButton.transform.position.x,UndoManager.Instance.undoButton.transform.position.y);
		MoveContentTo(UndoManager.Instance.undoButton.transform.position.x,UndoManager.Instance.undoButton.transform.position.y);
		
		SetText("Don't worry. Click here to undo the mistake.");
		
		// The popup button is hidden and unhooked because the next advance comes from the undo
		// button.
		actionButton.gameObject.SetActive(false);
		actionButton.OnClick -= Step3;
		UndoManager.Instance.undoButton.OnClick += Step4;
	}
	
	void Step4()
	{
		MoveMaskTo(GameObject.Find("Row: 3 Column: 3 - Hole").transform.position.x,GameObject.Find("Row: 3 Column: 3 - Hole").transform.position.y);
		MoveContentTo(GameObject.Find("Row: 3 Column: 5 - Goal").transform.position.x,GameObject.Find("Row: 3 Column: 5 - Goal").transform.position.y);
		
		// A width of 4 moves the side panels out by 160 and the corners to x ±180.
		ResizeMaskGap(4,0);
		SetText("Awesome!");
		actionButton.gameObject.SetActive(true);
		SetActionButtonText ("I get it");
		
		UndoManager.Instance.undoButton.OnClick -= Step4;
		actionButton.OnClick+= Close;

		// Saved before the final button is pressed, so the tutorial counts as cleared from this
		// point on.
		PlayerPrefs.SetInt("Cleared Undo",1);
		PlayerPrefs.Save();
	}
	
	void Close()
	{
		// Unhooks whatever handlers remain from any step, then releases the pause taken in Step2.
		GameController.onMoveBallEvent -= Step1;
		GameController.onMoveBallEvent -= Step2;
		actionButton.OnClick -= Step3;
		UndoManager.Instance.undoButton.OnClick -= Step4;
		actionButton.OnClick -= Close;
		GameController.Instance.ResumeGame();
		HideTutorial();
	}
	
	
	void Start () 
	{
	
	}
	
	void Update () {
	
	}

	void OnDestroy ()
	{
		// The move event is static, so it is also unhooked here in case the object is destroyed
		// before Close.
		GameController.onMoveBallEvent -= Step1;
		GameController.onMoveBallEvent -= Step2;
	}
}
