/*
 * Presents the goal of the selected level before play. Start reads the level from World.Levels by
 * currentLevel and picks the icon and description for its type. Popup shows the panel and may
 * offer stars. Play hides the panel, pops it from ScreenManager.popups, spends a life and resumes
 * the game, then starts at most one tutorial for particular levels whose LoadLevelData is 0.
 */
using UnityEngine;

public class ObjectivePopup : MonoBehaviour
{
    public GameObject movesDescription;
    public GameObject timeDescription;
    public tk2dSprite popUpIcon;
	public static bool ready;

    private LevelInfo levelInfo;
	#region Singleton
	public static ObjectivePopup Instance = null;
	#endregion
	public tk2dUIItem playButton;

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	private void Start()
	{
        levelInfo = World.Levels[GameDataManagement.currentLevel];
        timeDescription.SetActive(false);
        movesDescription.SetActive(false);
        // Types other than Time, Moves and Boss leave the icon unchanged and both descriptions
        // hidden; Boss shows only the skull icon.
        if (levelInfo.type == "Time")
        {
            popUpIcon.SetSprite("Symbol-Clock");
            popUpIcon.scale = new Vector2(1f, 1f);
            timeDescription.SetActive(true);
        }
        else if (levelInfo.type == "Moves")
        {
            popUpIcon.SetSprite("Symbol-Hand");
            popUpIcon.scale = new Vector2(.8f, .8f);
            movesDescription.SetActive(true);
        }
        else if (levelInfo.type == "Boss")
        {
            popUpIcon.SetSprite("Icon-Skull-Large");
            popUpIcon.scale = new Vector2(1f, 1f);
        }

		transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
	}
	
	// Update is called once per frame
	private void Update()
	{
	}

    public void Popup()
    {
		ScreenManager.PopUp(gameObject);
		// ready stays false until Play sets it.
		ready = false;
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
        ScreenManager.HideExtraThings();
		StarsPopupOffer.TryOfferIfApplicable();
    }

    public void Play()
    {
		GA.API.Design.NewEvent("play_level:" + (GameDataManagement.currentLevel + 1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum));
		
		transform.position = new Vector3(5000, transform.position.y, transform.position.z);
		// Removes this panel from the popup stack directly rather than through ScreenManager.Back.
		ScreenManager.popups.Pop();
		ready = true;
		GameController.alreadySubtractedLives = true;
		LivesCounter.Instance.DecreaseLivesByOne();
		ScreenManager.ShowExtraThings();
		GameController.Instance.ResumeGame();
		
		// The checks run in order and each one returns, so only the first match plays. Each needs
		// LoadLevelData to return 0 for this level, and two also need destroyers or undos in
		// stock.
		if (GameController.Instance.levelInfo.name == "905" && GameDataManagement.LoadLevelData(GameController.Instance.levelInfo.checksum) == 0 && BlackBallDestroyer.destroyer > 0)
		{
			DestroyerTutorial.Instance.PlayTutorial();
			return;
		}
		
		if (GameController.Instance.levelInfo.name == "d5fe" && GameDataManagement.LoadLevelData(GameController.Instance.levelInfo.checksum) == 0)
		{
			MovesTutorial.Instance.PlayTutorial();
			
			return;
		}
		
		if (GameController.Instance.levelInfo.name == "c57b" && GameDataManagement.LoadLevelData(GameController.Instance.levelInfo.checksum) == 0 && UndoManager.undoCounter > 0)
		{
			UndoTutorial.Instance.PlayTutorial();
			
			return;
		}
		
		if (GameController.Instance.levelInfo.name == "bf52" && GameDataManagement.LoadLevelData(GameController.Instance.levelInfo.checksum) == 0)
		{
			TimeTutorial.Instance.PlayTutorial();
			
			return;
		}
    }

	public void Close()
	{
		ScreenManager.Instance.LoadScene("02 Levels");
	}
}
