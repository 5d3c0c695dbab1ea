/*
 * Drives one level tile on the level-select screen. The tile takes its level index from its object
 * name, shows a type icon and up to three stars from the saved score, and handles clicks. Each
 * tile registers in LevelLocker.levelBoxes so LevelLocker can lock it. Starting a level stores the
 * index in GameDataManagement.currentLevel.
 */
using UnityEngine;

public class LevelBoxScript : MonoBehaviour
{
    public int XmlLevelID;
    public tk2dTextMesh levelNumberText;
    public GameObject iconClock;
    public GameObject iconHand;
    public GameObject iconSkull;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public AudioClip shimmerSound;

    tk2dUIItem uiItem;

    LevelInfo levelInfo;
    /// <summary>
    /// Saved score of the next level, or 0 when there is none; it is one of the conditions for the
    /// star animation.
    /// </summary>
    int followingLevelScore;
    int lastFinishedLevelScore;

    public bool levelLocked;

    int score;
    int stars;

    void Awake() {

        // Registered in Awake so the tile is in the list by the time LevelLocker.Start walks it.
        LevelLocker.levelBoxes.Add(this);

    }

    void Start()
    {
        // The object name is the one-based level number: a tile named "7" gets index 6. A
        // non-numeric name makes int.Parse throw.
        XmlLevelID = int.Parse(gameObject.name) - 1;
        levelInfo = World.Levels[XmlLevelID];

        // The last level has no following level, so followingLevelScore stays 0.
        if (XmlLevelID + 1 < World.Levels.Count) {
            followingLevelScore = GameDataManagement.LoadLevelData(World.Levels[XmlLevelID + 1].checksum);
        }

        if (GameDataManagement.lastFinishedLevel > -1) {
            lastFinishedLevelScore = GameDataManagement.LoadLevelData(World.Levels[GameDataManagement.lastFinishedLevel].checksum);
        }

        // Any other type string leaves the icons as set up in the scene; Normal hides the whole
        // icon container.
        switch (levelInfo.type) {
            case "Time":
                iconClock.SetActive(true);
                break;
            case "Moves":
                iconHand.SetActive(true);
                break;
            case "Boss":
                iconSkull.SetActive(true);
                break;
            case "Normal":
                iconClock.transform.parent.gameObject.SetActive(false);
                break;
        }

        score = GameDataManagement.LoadLevelData(XmlLevelID);

        // Score 0 gives no stars, 1 to 9999 one, 10000 to 19999 two, and 20000 or more three; for
        // example 15000 fails the > 19999 test and passes > 9999, so two stars.
        if (score == 0) {
            stars = 0;
        }
        else if (score > 19999) {
            stars = 3;
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else if (score > 9999) {
            stars = 2;
            star1.SetActive(true);
            star2.SetActive(true);
        }
        else if (score < 10000) {
            stars = 1;
            star1.SetActive(true);
        }

        // The stars pop in only on the tile of the most recently finished level, and only while
        // the level after it has no saved score. Each star grows from zero scale 0.2 s after the
        // previous one.
        if (lastFinishedLevelScore > 0 && GameDataManagement.lastFinishedLevel == XmlLevelID && followingLevelScore == 0) {
            
            iTween.ScaleFrom(star1, iTween.Hash("x", 0f, "y", 0f, "time", 0.4f, "delay", 0.5f, "easeType", iTween.EaseType.easeOutElastic));
            iTween.ScaleFrom(star2, iTween.Hash("x", 0f, "y", 0f, "time", 0.4f, "delay", 0.7f, "easeType", iTween.EaseType.easeOutElastic));
            iTween.ScaleFrom(star3, iTween.Hash("x", 0f, "y", 0f, "time", 0.4f, "delay", 0.9f, "easeType", iTween.EaseType.easeOutElastic));

            // Uses this object's AudioSource, which LoadLevel also plays when a locked tile is
            // clicked.
            audio.clip = shimmerSound;
            audio.Play();
        }

        levelNumberText.text = gameObject.name;

        uiItem = gameObject.GetComponent<tk2dUIItem>();
        uiItem.OnClick += LoadLevel;

    }

    /// <summary>
    /// Called by LevelLocker. It sets the flag that LoadLevel checks, hides the number, icons and
    /// stars, shows the lock and makes the level sprite fully transparent.
    /// </summary>
    public void LockLevel() {
        
        levelLocked = true;

        levelNumberText.gameObject.SetActive(false);
        iconClock.transform.parent.gameObject.SetActive(false);
        transform.FindChild("Container - Level/Container - Lock").gameObject.SetActive(true);
        transform.FindChild("Container - Level").gameObject.GetComponent<tk2dSlicedSprite>().color = new Color(1, 1, 1, 0);
        star1.transform.parent.gameObject.SetActive(false);

    }

    /// <summary>
    /// For any level but 0, this returns false only when both that level and the one before it have
    /// a saved score. Level 0 always returns false.
    /// </summary>
    bool IsLocked(int level) {

        int score = GameDataManagement.LoadLevelData(World.Levels[level].checksum);
        int precedingLevelScore = 0;

        if (level > 0) {
            precedingLevelScore = GameDataManagement.LoadLevelData(World.Levels[level - 1].checksum);
        }
        
        if (level != 0) {
            if (score == 0 && precedingLevelScore > 0 || precedingLevelScore == 0) {
                return true;
            }
        }

        return false;

    }

    void Update()
    {

    }

    /// <summary>
    /// A locked tile shakes and reports the click. An unlocked tile starts the level if lives
    /// remain. With no lives, the out-of-lives popup opens. While LevelsScript.isSwiping is set, no
    /// shake, event or scene load happens.
    /// </summary>
    void LoadLevel() {

        if (levelLocked) {

            Debug.Log("Locked level " + XmlLevelID);

            if (!LevelsScript.isSwiping) {
                iTween.ShakeRotation(gameObject, iTween.Hash("time", 0.5f, "z", 10f));
                this.audio.Play();
                // The event id joins the one-based level number, the level checksum and the
                // remaining lives with colons.
                GA.API.Design.NewEvent("locked:"
                    + (XmlLevelID + 1) + ":"
                    + World.Levels[XmlLevelID].checksum + ":"
                    + LivesCounter.lives
                );
            }

        }
        else if (LivesCounter.lives != 0) {

            // Set before the swipe check, so a click during a swipe still changes currentLevel.
            GameDataManagement.currentLevel = XmlLevelID;
            Debug.Log("Load level " + XmlLevelID);

            if (!LevelsScript.isSwiping) {
            
                GA.API.Design.NewEvent("level_start:"
                    + (XmlLevelID + 1) + ":"
                    + World.Levels[XmlLevelID].checksum + ":"
                    + LivesCounter.lives 
                    + ":"
                    + this.stars
                );
            
                // The list is static, so it is cleared before leaving the scene to drop this
                // scene's tiles.
                LevelLocker.levelBoxes.Clear();
                ScreenManager.Instance.LoadScene("Semi Gameplay");
            }

        }
        else {
            OutOfLives.Instance.Popup();
        }

    }

    void LockedLevelWarning() {

    }

}
