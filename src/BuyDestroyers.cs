/*
 * Offers a set of destroyers for stars during play. Popup logs an event, slides the panel to x=0
 * with a shrinking scale-in, pauses the game and hides the extra UI. Close and a successful Buy
 * both go through HidePopup, which parks the panel at x=5000, resumes the game and restores the
 * extras. Buy spends buyValue stars only when the player holds enough; otherwise it opens
 * StarsPopup and leaves this panel showing.
 */
using UnityEngine;

public class BuyDestroyers : MonoBehaviour
{
	#region Singleton
	public static BuyDestroyers Instance;
	#endregion
	/// <summary>
	/// Star price of the destroyer set: with 60 stars a purchase leaves 1, and with 58 it is
	/// refused.
	/// </summary>
	private const int buyValue = 59;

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
		// The level is sent one-based, so a currentLevel of 0 is reported as 1.
		GA.API.Design.NewEvent("more_bombs:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.numberOfMoves + ":" +GameController.Instance.remainingTime);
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
		GA.API.Design.NewEvent("cancel_bombs:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.numberOfMoves + ":" +GameController.Instance.remainingTime);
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
			StarsPopup.Instance.Popup();
		}
    }

    private void BuyGameLogic()
    {
        HidePopup();
        BlackBallDestroyer.Instance.GetFullSetOfDestroyers();
    }
}
