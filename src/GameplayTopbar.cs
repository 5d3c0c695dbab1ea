/*
 * Sets up the in-game top bar for the current level and provides small effects for it. Start picks
 * the LevelInfo for GameDataManagement.currentLevel, falling back to the first level when the
 * index is negative, then shows the time or moves container according to the level type. Normal
 * and Boss levels show both, spread 105 units apart each way. Tutorials read both containers
 * through the static Instance to aim their masks.
 */
using UnityEngine;

public class GameplayTopbar : MonoBehaviour 
{
	public GameObject timeContainer;
	public GameObject movesContainer;
	public GameObject retry;
	public GameObject back;
	private LevelInfo levelInfo;

	public static GameplayTopbar Instance;
	GameObject movesIcon;
	GameObject timeIcon;

	bool isHidden;

	void Awake()
	{
		Instance = this;
	}

	void Start () 
	{
		if (GameDataManagement.currentLevel<0) 
		{
			levelInfo = World.Levels[0];
		}
		else
			levelInfo = World.Levels[GameDataManagement.currentLevel];

		timeContainer.SetActive(false);
		movesContainer.SetActive(false);

		// The level editor scene shows both containers without the spread; in other scenes an
		// unlisted type leaves both hidden.
		if (Application.loadedLevelName == "07 Level Editor")
		{
			timeContainer.SetActive(true);
			movesContainer.SetActive(true);
		}
		else if (levelInfo.type == "Moves")
		{
			movesContainer.SetActive(true);
		}
		else if (levelInfo.type == "Time")
		{
			timeContainer.SetActive(true);
		}
		else if (Application.loadedLevelName != "07 Level Editor")
		{
			if(levelInfo.type == "Normal" || levelInfo.type == "Boss")
			{
				timeContainer.SetActive(true);
				movesContainer.SetActive(true);

				timeContainer.transform.Translate(105,0,0);
				movesContainer.transform.Translate(-105,0,0);
			}
		}

	}

	public void PulseMoves()
	{
		// The icon is looked up once by child name and then cached.
		if (movesIcon == null)
		{
			movesIcon = movesContainer.transform.Find("Icon - Moves").gameObject;
		}
		iTween.ScaleFrom(movesIcon,iTween.Hash("x",1.2f,"y",1.2f,"time",0.5f));
	}

	public void PulseTime()
	{
		if (timeIcon == null)
		{
			timeIcon = timeContainer.transform.Find("Icon - Time").gameObject;
		}
        // Setting 1.1 first makes ScaleFrom animate from 1.2 back to 1.1, so this icon ends larger
        // than its normal scale.
        timeIcon.transform.localScale = Vector3.one * 1.1f;
        iTween.ScaleFrom(timeIcon,iTween.Hash("x",1.2f,"y",1.2f,"time",0.5f));
	}

	public void ShowRetryAndBack()
	{
		// isHidden starts false, so Show does nothing until Hide has run. Hide jumps the buttons
		// up 200 instantly, and Show springs them down 200 over 0.4 s.
		if(retry!=null && back!=null && isHidden)
		{
			isHidden = false;
			iTween.MoveBy(retry,iTween.Hash("y",-200f,"time",0.4f,"easetype",iTween.EaseType.spring));
			iTween.MoveBy(back,iTween.Hash("y",-200f,"time",0.4f,"easetype",iTween.EaseType.spring));
		}
	}

	public void HideRetryAndBack()
	{
		if(retry!=null && back!=null && !isHidden)
		{
			isHidden = true;
			retry.transform.Translate(0,200,0);
			back.transform.Translate(0,200,0);
		}
	}

	void Update () {
	
	}
}
