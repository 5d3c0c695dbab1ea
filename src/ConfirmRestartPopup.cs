/*
 * Asks the player to confirm restarting the current level. Popup fills the "Restart Lives Counter"
 * label with the life count when it is found, logs a retry event, clears ready, centres the panel
 * with a scale-in, pauses the game and hides the extras. Close undoes that and resumes play.
 * Restart logs a confirmation, parks the panel at x=5000 and calls GameController.RestartTopBar.
 */
using UnityEngine;

public class ConfirmRestartPopup : MonoBehaviour
{
	public static bool ready;
	#region Singleton
	public static ConfirmRestartPopup Instance = null;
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
		// GameObject.Find returns null when no active object has that name, so the label update is
		// skipped rather than failing.
		GameObject restartTextMesh = GameObject.Find("Restart Lives Counter");
		if (restartTextMesh != null)
		{
			restartTextMesh.GetComponent<tk2dTextMesh>().text = LivesCounter.lives.ToString();
		}
		// Same field layout as the exit event: elapsed time and moves used are the lastKnown
		// values minus what remains.
		GA.API.Design.NewEvent("retry:lose:" + (GameDataManagement.currentLevel + 1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.levelInfo.type + ":" + (GameController.lastKnownTime - GameController.Instance.remainingTime) + ":" + (GameController.lastKnownMoves - GameController.Instance.numberOfMoves));
		
		ScreenManager.PopUp(gameObject);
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

    public void Restart()
    {
		GA.API.Design.NewEvent("retry_confirm:lose:" + (GameDataManagement.currentLevel + 1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.levelInfo.type + ":" + (GameController.lastKnownTime - GameController.Instance.remainingTime) + ":" + (GameController.lastKnownMoves - GameController.Instance.numberOfMoves));
		
		transform.position = new Vector3(5000, transform.position.y, transform.position.z);
		GameController.Instance.RestartTopBar();
    }
}
