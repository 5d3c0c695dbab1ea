/*
 * Sells ten extra moves for stars during play. Popup logs an event, centres the panel horizontally
 * with a scale-in, pauses the game and hides the extra UI. Close and a paid Buy both call
 * HidePopup, which restores the position stored in Awake, resumes play and shows the extras again.
 * Without enough stars, Buy opens StarsPopup and leaves this panel up.
 */
using UnityEngine;

public class BuyMoreMovesPopup : MonoBehaviour
{
    #region Singleton
    public static BuyMoreMovesPopup Instance;
    #endregion
    /// <summary>
    /// Cost in stars. Buy needs at least this many, so a balance of exactly 19 buys once and leaves
    /// 0.
    /// </summary>
    private const int buyValue = 19;

    private Vector3 originalPosition = Vector3.one;

    void Awake()
    {
        Instance = this;
        originalPosition = transform.position;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Popup()
    {
		GA.API.Design.NewEvent("more_moves:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.numberOfMoves + ":" +GameController.Instance.remainingTime);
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
		// The cancel event ends with numberOfMoves and carries no remaining-time field.
		GA.API.Design.NewEvent("cancel_moves:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":"+ GameController.Instance.numberOfMoves);
		HidePopup();
    }

    private void HidePopup()
    {
        transform.position = originalPosition;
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
        // Moves are added after HidePopup has already resumed play.
        GameController.Instance.GiveMoreMoves(10);
        GameController.Instance.ResumeGame();
    }
}
