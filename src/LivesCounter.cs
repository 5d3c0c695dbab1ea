/*
 * Keeps a stored lives count that regains one life every regenDuration seconds, measured against a
 * saved timestamp in ticks, 10,000,000 per second. Start grants the lives earned while the game
 * was closed, and Update grants them during play. Both move the timestamp forward by whole
 * periods, so the leftover seconds carry over. Losing a life and each new start schedule local
 * notifications for full lives and for reminders to return.
 */
using UnityEngine;

public class LivesCounter : MonoBehaviour {
	/// <summary>
	/// Every get and set goes through storage, so a statement such as lives += 1 loads the value
	/// and then saves it.
	/// </summary>
	public static int lives
	{
		get {
			return GameDataManagement.LoadLives();
		}
		set {
			GameDataManagement.SaveLives(value);
		}
	}

	public const int maxLivesValue = 5;

	private long timeToCheckWith;
	private long currentTime;
	public  long timeElapsed;

	/// <summary>
	/// Seconds needed to regain one life, which is 15 minutes.
	/// </summary>
	int regenDuration = 900;

	public tk2dTextMesh livesText;
	public tk2dTextMesh livesTime;
	public tk2dTextMesh livesFull;

	public static LivesCounter Instance;

	public ELANNotification fullLivesNotification;
	public ELANNotification comeBackNotification;

	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}

	void Start ()
	{
		timeToCheckWith = GameDataManagement.LoadTime();
		currentTime = UnbiasedTime.Instance.Now().Ticks;
		timeElapsed = (currentTime - timeToCheckWith)/10000000L;

		Debug.Log("We should reward " + (int)timeElapsed / regenDuration + " lives.");

		// Worked example: a timestamp saved 2000 seconds ago gives two lives, and the timestamp is
		// moved to 200 seconds ago, leaving 700 seconds until the next life.
		int lifeRewards = (int)timeElapsed / regenDuration;
		lives += lifeRewards;
		lives = Mathf.Clamp(lives, 0, maxLivesValue);

		if (lifeRewards > 0)
		{
			timeToCheckWith = currentTime - (timeElapsed - regenDuration * lifeRewards) * 10000000L;
			GameDataManagement.SaveTime(timeToCheckWith);
			// Only the carried seconds stay elapsed, so Update does not reward the same periods again.
			timeElapsed -= regenDuration * lifeRewards;
		}

        if (lives < maxLivesValue)
        {
            UpdateNotificationDelay();
        }

        ComeBackNotification();
	}
	
	// Update is called once per frame
	void Update () 
	{
		currentTime = UnbiasedTime.Instance.Now().Ticks;

		if (Input.GetMouseButtonDown(1))
		{
			DecreaseLivesByOne();
		}

		// Grants only while below the maximum; at full lives timeElapsed keeps growing until a
		// life is lost from full.
		if (lives < maxLivesValue && timeElapsed >= regenDuration)
		{
			int lifeRewards = (int)timeElapsed / regenDuration;
			lives += lifeRewards;
			lives = Mathf.Clamp(lives, 0, maxLivesValue);

			if (lifeRewards > 0)
			{
				timeToCheckWith = currentTime - (timeElapsed - regenDuration * lifeRewards) * 10000000L;
				GameDataManagement.SaveTime(timeToCheckWith);
			}
		}

		// Recomputed after any grant, so the next frame sees only the carried seconds.
		timeElapsed = (currentTime - timeToCheckWith)/10000000L;

		if (livesText != null)
		{
			if (lives == 0)
				livesText.text = "+";
			else
				livesText.text = lives.ToString();
		}

		if (livesTime != null)
		{
			livesTime.text = TimeRemainingToNextLife();
		}

		if (Application.loadedLevelName == "07 Level Editor")
		{
			if (livesText != null)
				livesText.text = "Lives: " + lives;
		}

		// On this scene livesFull and livesTime must both be assigned, because they are toggled
		// without null checks.
		if (Application.loadedLevelName == "02 Levels")
		{
			if (lives < maxLivesValue)
			{
				livesFull.gameObject.SetActive(false);
				livesTime.gameObject.SetActive(true);
			}	
			else if (lives == maxLivesValue)
			{
				livesFull.gameObject.SetActive(true);
				livesTime.gameObject.SetActive(false);
			}
			else
			{
				Debug.Log("Lives count (" + lives + ") is not what it's supposed to be.");
			}
		}
	}

	public string TimeRemainingToNextLife()
	{
		// Minutes and seconds left in the current period, zero-padded: a timeElapsed of 125 leaves
		// 775 seconds, which gives 12:55.
		return ((int)(regenDuration - timeElapsed)/60).ToString("00") + ":" + ((int)(regenDuration - timeElapsed)%60).ToString("00");
	}

	public void GetFullSetOfLives()
	{
		lives = maxLivesValue;
		// Uses the time last read in Update, so a fresh period starts from that frame.
		timeToCheckWith = currentTime;
		GameDataManagement.SaveTime(timeToCheckWith);
	}

	public void LevelScreenOutOfLivesPopup()
	{
		GA.API.Design.NewEvent("refill_lives:" + ("levels_screen" + lives));

		if (lives == 0)
		{
			OutOfLives.Instance.Popup();
		}
	}

    public void DecreaseLivesByOne()
    {
        if (Application.loadedLevelName == "07 Level Editor")
            return;
		
		// No period runs at full lives, so the clock starts when the first life is lost.
		if (lives == maxLivesValue)
		{
			currentTime = UnbiasedTime.Instance.Now().Ticks;
			timeToCheckWith = currentTime;
						
			timeElapsed = (currentTime - timeToCheckWith)/10000000L;
			
			GameDataManagement.SaveTime(timeToCheckWith);
		}
		
		lives -= 1;
        lives = Mathf.Clamp(lives, 0, maxLivesValue);

		if (lives < maxLivesValue)
		{
			UpdateNotificationDelay();
		}
	
		ComeBackNotification();
    }

    void UpdateNotificationDelay()
    {
		fullLivesNotification = new ELANNotification();

        fullLivesNotification.ID = 3;

		if(Language.CurrentLanguage() == (LanguageCode.AR)){
			fullLivesNotification.title = LocalizedTk2dTextMesh.Reverse(Language.Get("Full Lives Notification Title"));
			fullLivesNotification.message = LocalizedTk2dTextMesh.Reverse(Language.Get("Full Lives Notification Message"));
		}
		else{
			fullLivesNotification.title = Language.Get("Full Lives Notification Title");
			fullLivesNotification.message = Language.Get("Full Lives Notification Message");
		}

        fullLivesNotification.repetitionTypeTime = EnumTimeType.Seconds;
        fullLivesNotification.repetition = 0;

        fullLivesNotification.delayTypeTime = EnumTimeType.Seconds;
        // Seconds until lives are full: the time left on the current life plus one period for each
        // further missing life; with 2 lives and 100 seconds elapsed this is 800 + 2 × 900 = 2600.
        fullLivesNotification.delay = (regenDuration - (int)timeElapsed) + (4 - lives) * regenDuration;

        fullLivesNotification.useSound = true;
        fullLivesNotification.useVibration = false;

        fullLivesNotification.send();
    }

    void ComeBackNotification()
    {

        // Schedules one reminder for each day count, each with an ID taken from that count, so the
        // IDs run 2, 4, 6, 10, 14, 30, 42 and 60.
        int[] numberOfDays = new int[] { 1, 2, 3, 5, 7, 15, 21, 30 };
        foreach (int numDays in numberOfDays)
        {
			comeBackNotification = new ELANNotification();
            comeBackNotification.ID = 2 * numDays; //Number 2 is for even, number 3 is for odd number - This is to avoid collisions

			if(Language.CurrentLanguage() == (LanguageCode.AR)){
				comeBackNotification.title = LocalizedTk2dTextMesh.Reverse(Language.Get("Come Back Notification Title"));
				comeBackNotification.message = LocalizedTk2dTextMesh.Reverse(Language.Get("Come Back Notification Message"));
			}
			else{
				comeBackNotification.title = Language.Get("Come Back Notification Title");
				comeBackNotification.message = Language.Get("Come Back Notification Message");
			}

            comeBackNotification.delayTypeTime = EnumTimeType.Days;
            comeBackNotification.delay = numDays;

            comeBackNotification.useSound = true;
            comeBackNotification.useVibration = false;

			comeBackNotification.send();
        }
    }

    public void IncreaseLivesByOne()
    {
        lives += 1;
        lives = Mathf.Clamp(lives, 0, maxLivesValue);

        // Cancels the full-lives notification only when the maximum is reached and one was created
        // in this session.
        if (lives == maxLivesValue && fullLivesNotification != null)
        {
            fullLivesNotification.cancel();
        }
    }

    void OnGUI()
    {
    }
}
