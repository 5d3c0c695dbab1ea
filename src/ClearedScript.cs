/*
 * Plays the level-won screen. ClassicLevelComplete shows the panel, adds a life, and resets the
 * star balls and the others group to zero scale. It then counts the score text up from 0, logs a
 * win event, compares the new star rating with the saved one, saves the score and starts
 * PopGoldBalls. That coroutine grows the balls one after another with particles and sounds, one
 * ball per score band, and fires StarsCount.Tween for stars not earned before. Restart replays the
 * level and Close loads the level list.
 */
using UnityEngine;
using System.Collections;

public class ClearedScript : MonoBehaviour
{
	#region Public Members
	public static ClearedScript Instance;
	public tk2dTextMesh clearedOrFailed;
	public GameObject goldBall1;
	public GameObject goldBall2;
	public GameObject goldBall3;
	public GameObject shade;
	public GameObject others;
	public tk2dTextMesh scoreText;
	public AudioClip goldBall1Sound;
	public AudioClip goldBall2Sound;
	public AudioClip goldBall3Sound;
	public AudioClip shimmer;
	#endregion
	#region Private Members
	/// <summary>
	/// Stars gained over the saved rating, clamped to 0..3, so a worse run gives 0.
	/// </summary>
	int differenceOfPerformance;
	/// <summary>
	/// Saved star rating from before this win's score is written.
	/// </summary>
	int previouslyGainedStars;
	#endregion

    // Use this for initialization
    void Start()
    {
    }

    void Awake()
    {
        Instance = this;
    }

    public void ClassicLevelComplete(int score)
    {
        ScreenManager.PopUp(gameObject);
		BlackBallDestroyer.Instance.TurnOff();

		ScreenManager.HideExtraThings();
		transform.localScale = Vector3.one * 1.2f;
        iTween.ScaleTo(gameObject, Vector3.one, .5f);
    	LivesCounter.Instance.IncreaseLivesByOne();
		// Reset scales.
		others.transform.localScale = Vector3.zero;
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        // All three balls start at zero scale so PopGoldBalls can grow them in.
        goldBall3.transform.localScale = goldBall1.transform.localScale = goldBall2.transform.localScale = Vector3.zero;

        scoreText.text = "0";
        // Counts from 0 to score over 2 seconds after a 1 second delay. iTween calls
        // ScoreTweenOnUpdateCallBack by name on each step, so renaming that method breaks the
        // counter.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", score, "delay", 1f, "time", 2f, "onupdatetarget", gameObject,
                                                  "onupdate", "ScoreTweenOnUpdateCallBack", "easetype", iTween.EaseType.easeOutQuint));
        
		// Analytics Logging
		GA.API.Design.NewEvent("win:" + (GameDataManagement.currentLevel+1) + ":" + GameController.Instance.levelInfo.checksum + ":" + LivesCounter.lives + ":" + GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum) + ":" + GameDataManagement.ConvertScoreToStars(score) + ":" + GameController.Instance.levelInfo.type + ":" +GameController.Instance.remainingTime + ":" + (GameController.lastKnownTime - GameController.Instance.remainingTime) + ":" + (GameController.lastKnownMoves - GameController.Instance.numberOfMoves) + ":" + GameController.Instance.numberOfMoves);
		
		// Read before SaveLevelData below, because reading afterwards would return this run's
		// stars.
		previouslyGainedStars = GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum);
        differenceOfPerformance = GameDataManagement.ConvertScoreToStars(score) - GameDataManagement.LoadLevelScoreDataAsStars(GameController.Instance.levelInfo.checksum);
        // Example: a new run of 3 stars against a saved 1 gives 2; a new 1 against a saved 3 gives
        // -2, clamped to 0.
        differenceOfPerformance = Mathf.Clamp(differenceOfPerformance, 0, 3);

		Debug.Log(World.FindLevelID(GameController.Instance.levelInfo));

        GameDataManagement.SaveLevelData(GameController.Instance.levelInfo.checksum, score);
		Debug.Log("Saved Level (" + GameDataManagement.currentLevel + ") score: " + score);
        StartCoroutine(PopGoldBalls(.3f));
    }

    void ScoreTweenOnUpdateCallBack(int newValue)
    {
        scoreText.text = newValue.ToString();
    }

    private void Restart()
    {
        transform.position = new Vector3(5000, transform.position.y, transform.position.z);
        GameController.Instance.RestartAfterWinning();
    }

    private void Close()
    {
		GA.API.Design.NewEvent("level_select:finish:" + LivesCounter.lives);
		ScreenManager.Instance.LoadScene("02 Levels");
    }

    IEnumerator PopGoldBalls(float duration)
    {
		ScreenManager.PopUp(gameObject);
        yield return new WaitForSeconds(.5f);
		// The others group shrinks to 0.9 for scores above 19999 and is grown back to 1 with the
		// third ball at the end.
		if (GameController.Instance.finalScore > 19999)
		{
			Debug.Log("HEY IM HERE!");
			iTween.ScaleTo(others, Vector3.one*0.9f, .5f);
		}
		else
			iTween.ScaleTo(others, Vector3.one, .5f);
        
        yield return new WaitForSeconds(.5f);
        iTween.ScaleTo(goldBall1, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 1f, "easeType", iTween.EaseType.easeOutElastic));
        goldBall1.transform.FindChild("Star Particles").particleSystem.Play();
		AudioSource.PlayClipAtPoint(goldBall1Sound, Camera.main.transform.position);

		// The first ball adds to the star count only when the level had no stars saved.
		if (previouslyGainedStars == 0)
		{
			StarsCount.Tween();
		}

        yield return new WaitForSeconds(duration);
        if (GameController.Instance.finalScore > 9999)
        {
            iTween.ScaleTo(goldBall2, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "easeType", iTween.EaseType.easeOutElastic));
            goldBall2.transform.FindChild("Star Particles").particleSystem.Play();
			AudioSource.PlayClipAtPoint(goldBall2Sound, Camera.main.transform.position);
			// Example: saved 1, difference 2, score above 19999. Ball one skips the count because
			// the saved value is not 0, and balls two and three each tween it once.
			if (previouslyGainedStars <= 1 && differenceOfPerformance > 0)
			{
				StarsCount.Tween();
			}
            yield return new WaitForSeconds(duration);
        }

        if (GameController.Instance.finalScore > 19999)
        {
            iTween.ScaleTo(goldBall3, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "easeType", iTween.EaseType.easeOutElastic));
            goldBall3.transform.FindChild("Star Particles").particleSystem.Play();
			AudioSource.PlayClipAtPoint(goldBall3Sound, Camera.main.transform.position);
			if (previouslyGainedStars <= 2 && differenceOfPerformance > 0)
			{
				StarsCount.Tween();
			}
            yield return new WaitForSeconds(duration);
            yield return new WaitForSeconds(.5f);
            iTween.ScaleTo(others, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "easeType", iTween.EaseType.easeOutElastic));
			AudioSource.PlayClipAtPoint(shimmer, Camera.main.transform.position);
        }
    }
}
