/*
 * Asks the player to confirm leaving a level in progress. Popup writes the life count into the
 * "Exit Lives Counter" label when that object exists, logs an exit event, clears ready, shows the
 * panel with a scale-in, pauses the game and hides the extras. Close hides the panel, shows the
 * extras and resumes. Exit logs a confirmation and hands control to GameController.Back without
 * resuming here.
 */
using UnityEngine;

public class ConfirmExitPopup : MonoBehaviour
{
	public static bool ready;
	#region Singleton
	public static ConfirmExitPopup Instance = null;
	#endregion

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
	}

    public void Popup()
    {
		GameObject exitTextMesh = GameObject.Find("Exit Lives Counter");
		if (exitTextMesh != null)
		{
			exitTextMesh.GetComponent<tk2dTextMesh>().text = LivesCounter.lives.ToString();
		}
		// The last two fields are time used and moves used; for example, lastKnownTime 60 with 45
		// remaining reports 15.
		GA.API.Design.NewEvent("exit:lose:" + (GameDataManagement.currentLevel + 1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.levelInfo.type + ":" + (GameController.lastKnownTime - GameController.Instance.remainingTime) + ":" + (GameController.lastKnownMoves - GameController.Instance.numberOfMoves));
		
		ScreenManager.PopUp(gameObject);
		// Cleared on every Popup; nothing in this class sets it back to true.
		ready = false;
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
        // Pause the game.
        GameController.Instance.PauseGame();
        ScreenManager.HideExtraThings();
    }

    public void Close()
    {
		transform.position = new Vector3(5000, transform.position.y, transform.position.z);
		ScreenManager.ShowExtraThings();
		GameController.Instance.ResumeGame();
    }

    public void Exit()
    {
		GA.API.Design.NewEvent("exit_confirm:lose:" + (GameDataManagement.currentLevel + 1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.levelInfo.type + ":" + (GameController.lastKnownTime - GameController.Instance.remainingTime) + ":" + (GameController.lastKnownMoves - GameController.Instance.numberOfMoves));
		// The panel is moved out of view before Back runs, so it does not stay shown.
		transform.position = new Vector3(5000, transform.position.y, transform.position.z);
		GameController.Instance.Back();
    }
}
