/*
 * Walks the player through a moves-limited level in three button presses while the game is paused.
 * Step1 highlights the moves counter in the top bar, Step2 points at the buy-more-moves button,
 * and Close resumes the game and hides the popup. Each step swaps the button's handler for the
 * next one, so one click advances exactly one step. No completion flag is stored, so it plays on
 * every PlayTutorial call made while it is active.
 */
using UnityEngine;

public class MovesTutorial : BaseTutorial 
{
	public static MovesTutorial Instance;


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
			actionButton.OnClick += Step1;
			SetText("You must finish this level using the given moves.");
			SetActionButtonText ("Show me");
			transform.localPosition = new Vector3(0,0,transform.localPosition.z);
		}
	}

	public void Step1()
	{
		actionButton.OnClick -= Step1;
		actionButton.OnClick += Step2;
		// Widens the mask opening by one unit horizontally to frame the counter; Step2 restores
		// the default gap.
		ResizeMaskGap(1,0);
		SetText("See the limited moves for this level?");
		SetActionButtonText ("Yes");
		MoveMaskTo(GameplayTopbar.Instance.movesContainer.transform.position.x,GameplayTopbar.Instance.movesContainer.transform.position.y);
		MoveContentTo(GameplayTopbar.Instance.movesContainer.transform.position.x,GameplayTopbar.Instance.movesContainer.transform.position.y);
	}	

	public void Step2()
	{
		actionButton.OnClick -= Step2;
		actionButton.OnClick += Close;
		ResizeMaskGap(0,0);
		SetText("You can always click here to get more moves");
		SetActionButtonText ("I get it");
		// The description slides to the negated x of the button, on the opposite side from the
		// highlight.
		MoveTextTo(-BuyMoreMovesButton.Instance.transform.position.x,description.transform.localPosition.y);
		MoveMaskTo(BuyMoreMovesButton.Instance.transform.position.x,BuyMoreMovesButton.Instance.transform.position.y);
		MoveContentTo(BuyMoreMovesButton.Instance.transform.position.x,BuyMoreMovesButton.Instance.transform.position.y);
	}

	void Close()
	{
		// Resuming undoes the PauseGame in PlayTutorial, which is the only pause this tutorial
		// makes.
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
