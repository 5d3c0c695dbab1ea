/*
 * Sells a full set of undos for stars. Popup logs an event, centres the panel on x with a
 * scale-in, pauses the game and hides the extra UI. Close and a paid Buy both end in HidePopup,
 * which parks the panel at x=5000, resumes play and shows the extras. The refill itself is left to
 * UndoManager.
 */
using UnityEngine;

public class BuyUndosPopup : MonoBehaviour
{
	#region Singleton
	public static BuyUndosPopup Instance;
	#endregion
	/// <summary>
	/// Price in stars, compared with &gt;= so an exact balance is enough.
	/// </summary>
	private const int buyValue = 19;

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
        GA.API.Design.NewEvent("more_undo:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.numberOfMoves + ":" +GameController.Instance.remainingTime);
        ScreenManager.PopUp(gameObject);
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
        // Pause the game.
        GameController.Instance.PauseGame();
        ScreenManager.HideExtraThings();
    }

    public void Close()
    {
		GA.API.Design.NewEvent("cancel_undo:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" +GameController.Instance.numberOfMoves + ":" + GameController.Instance.remainingTime);
		HidePopup();
    }

    private void HidePopup()
    {
        transform.position = new Vector3(5000, transform.position.y, transform.position.z);
        // Resume the game.
        GameController.Instance.ResumeGame();
        ScreenManager.ShowExtraThings();
    }

    public void Buy()
    {
        if (GameIAP.stars >= buyValue)
        {
            GameIAP.stars -= buyValue;
            BuyGameLogic();
        }
		else
		{
			// When stars are short, the undo panel stays open and the game stays paused while
			// StarsPopup.Popup is called.
			StarsPopup.Instance.Popup();
		}
    }

    private void BuyGameLogic()
    {
        // Hiding first resumes play before the undos are granted.
        HidePopup();
        UndoManager.Instance.GetFullSetOfUndos();
    }
}
