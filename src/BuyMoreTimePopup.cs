/*
 * Sells extra time for stars during play, adding 20 through GameController.GiveMoreTime. Popup
 * logs an event, moves the panel to x=0 with a scale-in, pauses the game and hides the extra UI.
 * Close and a paid Buy share HidePopup, which parks the panel at x=5000, resumes play and restores
 * the extras. With too few stars, the player is sent to StarsPopup instead.
 */
using UnityEngine;

public class BuyMoreTimePopup : MonoBehaviour
{
	#region Singleton
	public static BuyMoreTimePopup Instance;
	#endregion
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
		GA.API.Design.NewEvent("more_time:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.numberOfMoves + ":" +GameController.Instance.remainingTime);
        ScreenManager.PopUp(gameObject);
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
        GameController.Instance.PauseGame();
        ScreenManager.HideExtraThings();
    }

    public void Close()
    {
        GA.API.Design.NewEvent("cancel_time:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.numberOfMoves + ":" +GameController.Instance.remainingTime);
		HidePopup();
    }

    private void HidePopup()
    {
        // x=5000 moves the panel out of view while keeping its y and z for the next Popup.
        transform.position = new Vector3(5000, transform.position.y, transform.position.z);
        // Resume the game.
        GameController.Instance.ResumeGame();
        ScreenManager.ShowExtraThings();
    }

    public void Buy()
    {
        if (GameIAP.stars >= buyValue)
        {
            // Stars are taken before the reward is given; at exactly 19 stars the balance drops to
            // 0.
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
        GameController.Instance.GiveMoreTime(20);
        GameController.Instance.ResumeGame();
    }
}
