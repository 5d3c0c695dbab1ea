/*
 * Runs a one-time Destroyer tutorial as a chain of steps, each fired by an event the previous step
 * subscribed to. The popup button leads to Step1, the Destroyer's own button to Step2,
 * GameController's ball-destroy event to Step3, and the popup button again to Close. Each step
 * unhooks its trigger before hooking the next, so each handler fires once per pass. Completion is
 * stored under "Cleared Destroyer", which PlayTutorial checks to skip the tutorial afterwards.
 */
using UnityEngine;
using System.Collections;

public class DestroyerTutorial : BaseTutorial
{
	/// <summary>
	/// Set in Awake, so the most recently woken instance is the one other code reaches.
	/// </summary>
	public static DestroyerTutorial Instance;


	void Awake()
	{
		Instance = this;
	}

	public void PlayTutorial()
	{
		if (gameObject.activeInHierarchy && PlayerPrefs.GetInt("Cleared Destroyer")==0)
		{
			ScreenManager.PopUp(this.gameObject);
			transform.localPosition = new Vector3(0,0,transform.localPosition.z);
			SetIcon("Icon-Destructor-Large");
			SetText("Clear your path using the Destroyer!");
			MoveScaleContent();
			actionButton.gameObject.SetActive(true);
			SetActionButtonText ("Show me");
			actionButton.OnClick += Step1;
		}
	}

    public void Step1()
    {
		StartCoroutine(Step1Delayed(1.0f));
    }

    public void Step2()
    {
		StartCoroutine(Step2Delayed(0.6f));
    }

    public void Step3()
    {
		StartCoroutine(Step3Delayed(1.0f));
    }

	/// <summary>
	/// All the work happens before the single yield, and StartCoroutine runs up to the first yield
	/// at once, so the handler swap takes effect immediately.
	/// </summary>
	IEnumerator Step1Delayed(float waitTime)
	{	
		actionButton.OnClick -= Step1;
		BlackBallDestroyer.Instance.button.OnClick += Step2;
		actionButton.gameObject.SetActive (false);
		SetIcon ("Symbol-Hand");
		SetText("Click to select the Destroyer.");
		MoveMaskTo(BlackBallDestroyer.Instance.transform.position.x,BlackBallDestroyer.Instance.transform.position.y);

		MoveContentTo(BlackBallDestroyer.Instance.transform.position.x,BlackBallDestroyer.Instance.transform.position.y);
		yield return null;
	}

	/// <summary>
	/// The destroy-ball subscription is made before the 0.6 s wait, so destroying a ball during the
	/// wait still advances to Step3.
	/// </summary>
	IEnumerator Step2Delayed(float waitTime)
	{	
		BlackBallDestroyer.Instance.button.OnClick -= Step2;
		GameController.onDestroyBallEvent += Step3;
		yield return new WaitForSeconds(waitTime);
		SetText("Now click on the black ball!");
		// The ball is found by its exact generated name, so the board must contain it or the
		// transform access fails.
		MoveMaskTo(GameObject.Find("Ball: Black - Row: 4 Column: 2").transform.position.x,GameObject.Find("Ball: Black - Row: 4 Column: 2").transform.position.y);
		MoveContentTo(GameObject.Find("Ball: Black - Row: 4 Column: 2").transform.position.x,GameObject.Find("Ball: Black - Row: 4 Column: 2").transform.position.y);
	}

    IEnumerator Step3Delayed(float waitTime)
	{	
        actionButton.OnClick += Close;
		GameController.onDestroyBallEvent -= Step3;
		yield return new WaitForSeconds(waitTime);
		actionButton.gameObject.SetActive (true);
        SetIcon("Icon-Destructor-Large");
		SetText("Awesome!");
		SetActionButtonText ("I get it");
		// Content is reset to the centre at z -1 before the pop-in, and the mask is slid aside to
		// local x -500.
		content.transform.localPosition = new Vector3(0,0,-1);
		MoveScaleContent();
		MoveMaskTo(-500,0);

		// Saving here, before Close, marks the tutorial cleared even if the final button is never
		// pressed.
		PlayerPrefs.SetInt("Cleared Destroyer",1);
		PlayerPrefs.Save();

	}

    /// <summary>
    /// Removes the step handlers whichever step was reached; removing a delegate that is not
    /// subscribed does nothing.
    /// </summary>
    void Close()
    {
        actionButton.OnClick -= Step1;
        BlackBallDestroyer.Instance.button.OnClick -= Step2;
		GameController.onDestroyBallEvent -= Step3;
        HideTutorial();
    }

	void Update () {
	
	}

	/// <summary>
	/// The destroy event is static, so it would keep referencing this component after destruction
	/// unless it is unhooked here.
	/// </summary>
	void OnDestroy ()
	{
		GameController.onDestroyBallEvent -= Step3;
	}
}
