/*
 * Shows an out-of-lives popup and handles what follows, with behaviour that depends on the loaded
 * scene's name. Popup logs an analytics design event, hands the object to ScreenManager and scales
 * it from 1.2 down to 1 over half a second. Close logs a cancel event, then either parks the panel
 * at x 5000 or loads "02 Levels". GiveMoreLives charges stars outside the level editor, and
 * BuyGameLogic then restores lives in the way each scene needs.
 */
using UnityEngine;

public class OutOfLives : MonoBehaviour 
	
{
	
	
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static	OutOfLives		Instance;
	private const int			buyValue = 19;
	
	void Awake () 
	
	{
		
		Instance = this;
		
	}
	
	
	void Start () 
	
	{
		
	}
	
	
	void Update () 
	
	{
		
	}
	
	
	public void Popup () 
	
	{
		
		if(Application.loadedLevelName == "02 Levels")
		
			GA.API.Design.NewEvent("out_of_lives::levels_screen:" + (GameDataManagement.currentLevel+1) + ":" + LivesCounter.lives);
		
		else
		
		{
		
			// Outside the levels screen this reads GameController.Instance, which must exist here
			// or the call fails.
			GA.API.Design.NewEvent("out_of_lives::gameplay_screen:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.numberOfMoves + ":" + GameController.Instance.remainingTime);
		
			ScreenManager.HideExtraThings();
		
		}
		
		ScreenManager.PopUp(gameObject);
		
		transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
		
		transform.localScale = Vector3.one * 1.2f;
		
		iTween.ScaleTo(gameObject, Vector3.one, 0.5f);
		
	}
	
	
	public void Close () 
	
	{
		
		if(Application.loadedLevelName == "02 Levels")
		
			GA.API.Design.NewEvent("cancel_lives:" + (GameDataManagement.currentLevel+1) + ":" + LivesCounter.lives + ":levels_screen");
		
		else
		
			GA.API.Design.NewEvent("cancel_lives:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":gameplayer_screen:" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameController.Instance.numberOfMoves + ":" + GameController.Instance.remainingTime);
		
		
		ScreenManager.Instance.NullThePopup();
	
		
		// An x of 5000 moves the panel out of view instead of deactivating it.
		if(Application.loadedLevelName == "02 Levels")
			
			transform.position = new Vector3(5000.0f, transform.position.y, transform.position.z);
		
		else
			
			ScreenManager.Instance.LoadScene("02 Levels");
		
	}
	
	
	public void GiveMoreLives () 
	
	{

		if(Application.loadedLevelName == "07 Level Editor")
		
			BuyGameLogic();

		else
		{
			
			// With 25 stars the check passes and 6 remain. With 18 stars nothing is taken and
			// StarsPopup opens instead.
			if(GameIAP.stars >= buyValue)
			
			{
				
				GameIAP.stars -= buyValue;
				
				BuyGameLogic();
				
			}
			
			
			else
			
				StarsPopup.Instance.Popup();
		
		}
		
	}
	
	
	private void BuyGameLogic () 
	
	{
		
		transform.position = new Vector3(5000.0f, transform.position.y, transform.position.z);


		// Scenes other than these two, such as the levels screen, refill lives through
		// LivesCounter instead.
		if(Application.loadedLevelName == "Semi Gameplay")
		
		{

			GameController.Instance.GiveMoreLives();
			
			if(ObjectivePopup.Instance != null)
			
				ObjectivePopup.Instance.Popup();
		
		}
		
		else if(Application.loadedLevelName == "07 Level Editor")
		
		{
			
			GameController.Instance.GiveMoreLives();
			
			ScreenManager.ShowExtraThings();
		
		}
		
		
		else

			LivesCounter.Instance.GetFullSetOfLives();
		
	}

}
