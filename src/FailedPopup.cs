/*
 * Shows the level-failed panel with a fail event, a scale-in and the extras hidden. Retry parks
 * the panel at x=5000 and calls GameController.Restart. Close logs the exit with the life count
 * and loads the level list.
 */
using UnityEngine;

public class FailedPopup : MonoBehaviour
{
	#region Singleton
	public static FailedPopup Instance;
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
		GA.API.Design.NewEvent("fail:" + (GameDataManagement.currentLevel + 1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.levelInfo.type);
		ScreenManager.PopUp(gameObject);
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
		ScreenManager.HideExtraThings();
    }

    public void Retry()
    {
        // Parked off-screen first so the panel is gone when the level restarts.
        transform.position = new Vector3(5000, transform.position.y, transform.position.z);
        GameController.Instance.Restart();
    }

	public void Close()
	{
		GA.API.Design.NewEvent("level_select:lose:" + LivesCounter.lives);
		ScreenManager.Instance.LoadScene("02 Levels");
	}
}
