/*
 * Pauses the game and guides the player through a time-limited level with three presses of the
 * action button. Step1 highlights the time container in the top bar, Step2 points at the
 * buy-more-time button, and Close resumes play and hides the popup. No completion flag is saved,
 * so each PlayTutorial call made while it is active shows it again.
 */
using UnityEngine;

public class TimeTutorial : BaseTutorial 
{
	public static TimeTutorial Instance;


    void Awake()
    {
        Instance = this;
    }

	public void PlayTutorial()
	{
        if (gameObject.activeInHierarchy)
		{
			ScreenManager.PopUp(this.gameObject);
			GameController.Instance.PauseGame();
			// Only one handler is attached at a time, because each step removes itself before
			// adding the next.
			actionButton.OnClick += Step1;
			SetIcon("Symbol-Clock");
			SetText("You must finish this level within the given time.");
			SetActionButtonText ("Show me");
			transform.localPosition = new Vector3(0,0,transform.localPosition.z);
		}
	}

	public void Step1()
	{
		actionButton.OnClick -= Step1;
		actionButton.OnClick += Step2;
		ResizeMaskGap(1,0);
		// The clock icon set in PlayTutorial is swapped for the hand once the player is shown the
		// timer.
		SetIcon("Symbol-Hand");
		SetText("See the limited time for this level?");
		SetActionButtonText ("Yes");

		MoveMaskTo(GameplayTopbar.Instance.timeContainer.transform.position.x,GameplayTopbar.Instance.timeContainer.transform.position.y);
		MoveContentTo(GameplayTopbar.Instance.timeContainer.transform.position.x,GameplayTopbar.Instance.timeContainer.transform.position.y);
	}

	public void Step2()
    {
		actionButton.OnClick -= Step2;
		actionButton.OnClick += Close;
		ResizeMaskGap(0,0);
		SetText("You can always click here to get more time");
		SetActionButtonText ("I get it");

		// The text moves to the negated x of the button, so it sits opposite the highlight.
		MoveTextTo(-BuyMoreTimeButton.Instance.transform.position.x,description.transform.localPosition.y);

		MoveMaskTo(BuyMoreTimeButton.Instance.transform.position.x,BuyMoreTimeButton.Instance.transform.position.y);
		MoveContentTo(BuyMoreTimeButton.Instance.transform.position.x,BuyMoreTimeButton.Instance.transform.position.y);
	}
	
	void Close()
	{
		// This undoes the pause taken in PlayTutorial.
		GameController.Instance.ResumeGame();
		actionButton.OnClick -= Close;
		HideTutorial();
	}
	
	void Start () 
	{
	
	}
	
	void Update () {
	
	}
}
