/*
 * Runs one level of a grid puzzle with coloured balls. Arrow keys and mouse drags move the
 * selected ball, and a blue ball's twin then moves the same way while a red ball's twin moves the
 * opposite way. After the move it checks whether every goal cell holds a coloured ball. Before
 * each saved move it records every ball's cell on an undo stack, and it keeps a move counter and a
 * clock that count down from the level's limits, or up when a limit is zero. The shared countDown
 * locks input briefly after each move, and MoveBallAction waits on the same countDown before
 * checking for a win. SetLevelInfo loads a level: it reads the limits, resets the undo stack and
 * cleared flag, builds the grid and shows the opening popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tk2dRuntime.TileMap;
using ArabicSupport;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Raised after a black ball has been blown up with a bomb.
    /// </summary>
    public delegate void onDestroyBall();
    public static event onDestroyBall onDestroyBallEvent;

    /// <summary>
    /// Raised at the end of a successful MoveBallAction, after the twin has moved and the win check
    /// has run.
    /// </summary>
    public delegate void onMoveBall();
    public static event onMoveBall onMoveBallEvent;

    /// <summary>
    /// Cleared by TempLockMovement and set again by Update once countDown reaches zero and the game
    /// is not stopped.
    /// </summary>
    public bool controlEnabled = true;
    public ParticleSystem goalFlash;
    public AudioClip goalFlashSound;

    /// <summary>
    /// Cells the player must fill, handed in by AssignGoals. While this is null,
    /// CheckIfLevelIsFinished does nothing at all, not even the out-of-moves check.
    /// </summary>
    private List<Grid> gridGoalList;
    /// <summary>
    /// A general stop flag, not only a win flag. Pausing, winning, running out of moves and running
    /// out of time set it. Resuming, AssignGoals and the give-more calls clear it. While it is set,
    /// Update ignores ball input and stops the clock.
    /// </summary>
    private bool gameIsComplete;
    private bool clearedPoppedOnce;

    public ParticleSystem explosion;
    public AudioClip explosionSound;
    /// <summary>
    /// PlayBallSound picks indices 0 to 8, so this array needs at least nine clips.
    /// </summary>
    public AudioClip[] ballMovementSound;
    public AudioClip blackBallErrorSound;
    public AudioClip beepSound;

    /// <summary>
    /// Counts up from zero when the level has no move limit. With a limit it counts down from that
    /// limit, so a level with a limit of 20 reads 8 after 12 moves.
    /// </summary>
    public int numberOfMoves;
    public static int numberOfUndos;
    /// <summary>
    /// Remaining seconds when the level has a time limit, or elapsed seconds when the limit is
    /// zero. See UpdateTimeCount.
    /// </summary>
    public float remainingTime;
    public int currentLevel = 1;
    /// <summary>
    /// True when the level's move limit is zero. It flips the counting direction in
    /// UpdateNumberOfMoves and the display in SetMovesCounter.
    /// </summary>
    private bool unknownMoveCount = true;
    private bool unknownTime = true;
    public tk2dTextMesh gameType;
    public tk2dTextMesh timeCounter;
    public tk2dTextMesh movesCounter;
    public int finalScore;

    /// <summary>
    /// Set in Awake, which runs before any Start in the scene, so other scripts can reach the
    /// controller from their own Start.
    /// </summary>
    public static GameController Instance;
    /// <summary>
    /// Seconds left on the current input lock. Update decrements it, and WaitForLevelToSettleDown
    /// polls it.
    /// </summary>
    public float countDown;
    public LevelInfo levelInfo;
    public GameObject blocker;
    public bool levelCleared;
    /// <summary>
    /// Each entry is a snapshot of every tagged ball and the cell it held just before a saved move.
    /// UndoLastMove pops one snapshot per undo.
    /// </summary>
    public Stack<List<UndoStructure>> undoStack;

	// Use this for initialization
    void Start()
    {
        // A blank placeholder so Update can read levelInfo.type before SetLevelInfo supplies the
        // real level.
        levelInfo = new LevelInfo();
		
		// With only one touch reported, the mouse-based picking and dragging in Update sees a
		// single finger.
		Input.multiTouchEnabled = false;
		
        numberOfMoves = 0;
        numberOfUndos = 0;
        undoStack = new Stack<List<UndoStructure>>();
        GameDataManagement.lastFinishedLevel = GameDataManagement.currentLevel;
    }

    void Awake()
    {
        Instance = this;    
    }

    public void AssignGoals(List<Grid> goalList)
    {

        // Clearing the stop flag here lets input and the clock run for the newly assigned goals.
        gridGoalList = goalList;
        gameIsComplete = false;   
    }

    public void PauseGame()
    {
        Debug.Log("Pause game");
        // Pausing reuses the stop flag, so Update stops taking input and stops the clock until
        // ResumeGame clears it.
        gameIsComplete = true;   
    }

    public void ResumeGame()
    {
        Debug.Log("Resume game");
        gameIsComplete = false;   
    }

   

    public void FlashAtPosition( Vector3 pos )
    {

        StartCoroutine( FlashWithWait( pos ) );
    }

    IEnumerator FlashWithWait(Vector3 pos)
    {
        // The clone is placed at once but only starts playing after a 0.2 second wait.
        ParticleSystem particlesClone = (ParticleSystem)Instantiate(goalFlash);
        particlesClone.transform.position = pos;
        yield return new WaitForSeconds(0.2f);
        particlesClone.Play();

        gameObject.audio.clip = goalFlashSound;
        // A pitch between 0.8 and 1.2 keeps repeated goal sounds from sounding identical.
        gameObject.audio.pitch = Random.Range(0.8f,1.2f);
        gameObject.audio.Play();
    }

    /// <summary>
    /// With an empty goal list the loop never runs, so the level counts as complete at once. Every
    /// goal must hold a white, red or blue ball. Black balls never count. A pause or a popup that
    /// stopped the game keeps it stopped when the goals are not all filled.
    /// </summary>
    void CheckIfLevelIsFinished()
    {
        // With no goals assigned, the out-of-moves check below is skipped as well.
        if (gridGoalList != null)
        {

            bool allGoalsFilled = true;

            for (int i = 0; i < gridGoalList.Count; i++)
            {
                // The flag stays false once any goal fails, so one empty or black-ball goal
                // decides the result.
                allGoalsFilled = allGoalsFilled && gridGoalList[i].ball != null
                    && ( gridGoalList[i].ball.tag == "WhiteBall" 
                            || gridGoalList[i].ball.tag == "RedBall" 
                            || gridGoalList[i].ball.tag == "BlueBall");
            }


            // levelCleared is set at the start of LevelFinished, so a later check in the same
            // level cannot start a second win.
            if (allGoalsFilled && !levelCleared)
            {
                gameIsComplete = true;
                StartCoroutine(LevelFinished());
            }
            else
            {
                // This branch also runs when all goals are filled but the level was already
                // cleared, and in that case only the out-of-moves check happens.
                OutOfMovesChecker();
            }
        }
    }

    void OnGUI()
    {
    }

    static int numberOfTries = 1;

    public int CalculateScore()
    {
        // Score partially calculated from Moves
        int movesNetScore = 20000;
        int movesNet = numberOfMoves - 1; // To equalize with user count
        movesNet = (movesNet < -lastKnownMoves) ? -lastKnownMoves : movesNet; // Maximum movesNetScore is 10000
        // Integer division. If lastKnownMoves is zero (an unlimited level) this throws
        // DivideByZeroException, and LevelFinished catches it. Example: limit 20 and 12 moves
        // leave numberOfMoves at 8, so movesNet is 7 and this gives 10000 * 7 / 20 = 3500.
        movesNet = 10000 * movesNet / lastKnownMoves; // 10000 presents the max score that can be derived from this aspect

        // Score partially calculated from Time
        float timeNetRaw = remainingTime; // To equalize with user count
        // The same clamp for time. An unknown time limit (zero) adds no time share.
        timeNetRaw = (timeNetRaw < -lastKnownTime) ? -lastKnownTime : timeNetRaw; // Maximum movesNetScore is 10000
        float timeNet = lastKnownTime == 0 ? 0 : 10000f * timeNetRaw / lastKnownTime; // 10000 presents the max score that can be derived from this aspect

        // Score partially calculated from Move -> score and Time -> score
        int movesScore = (numberOfMoves - 1) < 0 ? -(numberOfMoves - 1) * 10 : 0;
        // These two bonuses apply only once the counters have gone past zero. For example,
        // numberOfMoves at -30 gives 310, and remainingTime at -4.5 gives 45.
        int timeScore = remainingTime < 0 ? -((int)(remainingTime * 10)) : 0;
        // The combined bonus is capped at 9999.
        int valMovesAndTime = (movesScore + timeScore) < 10000 ? movesScore + timeScore : 9999;

        // Example: a move share of 3500, a 60 second limit with 45.5 seconds left (timeNet
        // 7583.33) and no bonus gives 20000 + 3500 + 7583 = 31083.
        finalScore = movesNetScore + movesNet + (int)(timeNet + valMovesAndTime);

        return finalScore;
    }

    IEnumerator LevelFinished()
    {
        // Set before anything else so that repeated win checks see the level as already cleared.
        levelCleared = true;
        try
        {
            finalScore = CalculateScore();
        }
        catch
        {
            // When CalculateScore throws, finalScore keeps whatever value it held before, and that
            // value is passed on below.
            Debug.Log("Division by zero due to the level being still created.");
        }

        GameDataManagement.lastFinishedLevel = GameDataManagement.currentLevel;
        // The score screen receives the score after lastFinishedLevel has been updated.
        ClearedScript.Instance.ClassicLevelComplete(finalScore);

        yield return new WaitForSeconds(0.5f);
    }

    public void PlayBallSound()
    {
        // The integer overload of Random.Range excludes its upper bound, so the index runs from 0
        // to 8.
        gameObject.audio.clip = ballMovementSound[UnityEngine.Random.Range(0, 9)];
        gameObject.audio.Play();
    }

    GameObject[] redBallGameObjects;
    GameObject[] blueBallGameObjects;
    GameObject[] whiteBallGameObjects;
    GameObject[] blackBallGameObjects;

    private void GetLevelBalls()
    {
        // FindGameObjectsWithTag returns only active objects, so a ball destroyed by a bomb drops
        // out of later snapshots. SaveLevelState reads these arrays, so this must run first.
        redBallGameObjects = GameObject.FindGameObjectsWithTag("RedBall");
        blueBallGameObjects = GameObject.FindGameObjectsWithTag("BlueBall");
        whiteBallGameObjects = GameObject.FindGameObjectsWithTag("WhiteBall");
        blackBallGameObjects = GameObject.FindGameObjectsWithTag("BlackBall");
    }

    /// <summary>
    /// Set true while an undo is applied and cleared when the next real move starts.
    /// </summary>
    public bool undoing = false;

    public bool UndoLastMove()
    {
        // An empty or missing stack makes the undo a no-op that returns false.
        if (undoStack != null && undoStack.Count > 0)
        {
            undoing = true;
            // Adds one to the move counter in both modes. With a limit this gives a move back, and
            // without a limit it counts one more.
            UpdateNumberOfMoves(numberOfMoves += 1);
            // A negative amount turns UpdateTimeCount around: with a time limit it adds two
            // seconds to the time left, and without one it takes two seconds off the elapsed
            // count.
            UpdateTimeCount(-2);

            List<UndoStructure> ballUndoStructures = undoStack.Pop();

            // First pass: unlink every ball that must move from its current cell, and unlink the
            // target cell's occupant. Relinking must wait for the second pass. Otherwise, if ball
            // A is relinked into cell X and ball B, which now sits in X, is unlinked afterwards,
            // clearing X.ball would erase A's new link.
            foreach (UndoStructure u in ballUndoStructures)
            {
                if (u.ball.grid != u.grid)
                {
                    Debug.Log("Ball: " + u.ball + " is on " + u.ball.grid + " and should move to " + u.grid );

                    if (u.ball.grid != null)
                    {
                        u.ball.grid.ball = null;
                    }

                    u.ball.grid = null;
                    // The ball now in the target cell loses its back link too, so no ball keeps
                    // pointing at a cell that no longer points back at it.
                    if (u.grid.ball != null)
                        u.grid.ball.grid = null;
                    u.grid.ball = null;
                }
            }

            // Second pass: every cell affected by the undo is now empty, so relinking cannot be
            // overwritten.
            foreach (UndoStructure u in ballUndoStructures)
            {
                if (u.ball.grid != u.grid)
                {
                    u.ball.grid = u.grid;
                    u.grid.ball = u.ball;
                    // The ball's position is snapped on a later frame, after all links are set.
                    StartCoroutine(ReturnToPositionNextFrame(u.ball));
                }
            }

            return true;
        }
        return false;
    }

    IEnumerator ReturnToPositionNextFrame(BallScript ball)
    {
        // A zero-second wait resumes on a later frame. The null check covers a ball destroyed in
        // between, because destroyed Unity objects compare equal to null.
        yield return new WaitForSeconds(0);
        if (ball != null)
        {
            ball.ReturnToPosition();
        }
    }

    public void SaveLevelState()
    {
        // The snapshot order is red, blue, black, then white. Undo compares each ball with its
        // recorded cell, so the order does not affect the result.
        List<UndoStructure> undoStructures = new List<UndoStructure>();

        BallScript ball;
        Grid grid;

        // Add Red balls
        foreach (GameObject g in redBallGameObjects)
        {
           // Red and blue balls are fetched through their own script types. Black and white balls
           // use the base BallScript.
           ball = g.GetComponent<RedBallScript>();
           grid = ball.grid;
           undoStructures.Add(new UndoStructure(ball, grid));
        }

        // Add Blue ball
        foreach (GameObject g in blueBallGameObjects)
        {
            ball = g.GetComponent<BlueBallScript>();
            grid = ball.grid;
            undoStructures.Add(new UndoStructure(ball, grid));
        }

        // Add Black balls
        foreach (GameObject g in blackBallGameObjects)
        {
            ball = g.GetComponent<BallScript>();
            grid = ball.grid;
            undoStructures.Add(new UndoStructure(ball, grid));
        }

        // Add White ball
        foreach (GameObject g in whiteBallGameObjects)
        {
            ball = g.GetComponent<BallScript>();
            grid = ball.grid;
            undoStructures.Add(new UndoStructure(ball, grid));
        }

        // MoveBallAction calls this before the ball moves, so the pushed snapshot holds the cells
        // from before the move.
        undoStack.Push(undoStructures);
        Debug.Log(undoStructures.Count + ":" + undoStack.Count);
    }

    IEnumerator WaitForLevelToSettleDown()
    {
        // Update counts countDown down each frame, so this returns once the lock set by
        // TempLockMovement or DelayWinConditionCheck has expired.
        while (countDown > 0.0f)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs one player move as a coroutine. It logs the move, optionally snapshots for undo, moves
    /// the ball, costs a life on the first move, and waits for the lock. Then it moves a twin if
    /// there is one, waits again, and finally checks for a win and raises onMoveBallEvent.
    /// </summary>
    public IEnumerator MoveBallAction( BallScript ball, Direction direction, bool saveThisMove )  
	{
        if (ball.CanMove(direction))
        {
            // The counter still equals its starting value only before any move has been counted,
            // so this logs the level's first move. With no limit, both values are zero at the
            // start.
            if (lastKnownMoves == numberOfMoves)
            {
                GA.API.Design.NewEvent("first_move:" 
                    + (GameDataManagement.currentLevel + 1) 
                    + ":" + Instance.levelInfo.checksum 
                    + ":" + LivesCounter.lives 
                    + ":" + GameDataManagement.LoadLevelScoreDataAsStars(Instance.levelInfo.checksum));
            }
            else
            {
                GA.API.Design.NewEvent("move:"
                    + (GameDataManagement.currentLevel + 1)
                    + ":" + Instance.levelInfo.checksum 
                    + ":" + LivesCounter.lives 
                    + ":" + GameDataManagement.LoadLevelScoreDataAsStars(Instance.levelInfo.checksum));
            }    

            undoing = false;
            // Refreshes the ball arrays that SaveLevelState reads, so the snapshot includes every
            // ball currently in the scene.
            GetLevelBalls();

            if (saveThisMove)
            {
                SaveLevelState();
            }
            ball.Move( direction );
            UpdateNumberOfMoves();
            GameplayTopbar.Instance.PulseMoves();

            // The static flag makes only the first move after a level load or restart cost a life.
            // The restart methods clear it.
            if (!alreadySubtractedLives)
            {
                alreadySubtractedLives = true;
                LivesCounter.Instance.DecreaseLivesByOne();
            }

            PlayBallSound();
            // Locks input for 0.25 s, and the wait below lasts until that lock runs out.
            TempLockMovement();
            // Shrinks the ball back from the 1.1 scale that Update applied when it was picked.
            iTween.ScaleTo( ball.gameObject, Vector3.one , 0.2f );
            yield return StartCoroutine( WaitForLevelToSettleDown() );

            if (ball is BlueBallScript)
            {
                // Do blue ball logic
                BlueBallScript twin = ball.gameObject.GetComponent<BlueBallScript>().blueBallTwin;
                // A blue twin follows in the same direction, but only if it can move, and it
                // starts a fresh lock.
                if (twin != null && twin.CanMove(direction))
                {
                    twin.Move(direction);
                    TempLockMovement();
                }
            }
            else if (ball is RedBallScript)
            {
                // Do red ball logic
                RedBallScript twin = ball.gameObject.GetComponent<RedBallScript>().redBallTwin;

                // A red twin moves in the opposite direction, again only if it can.
                if (twin != null && twin.CanMove(direction.Opposite()))
                {
                    twin.Move(direction.Opposite());
                    TempLockMovement();
                }
            }
            // This second wait lets a twin's move settle before the goals are checked.
            yield return StartCoroutine(WaitForLevelToSettleDown());



            // Runs after both waits, so DelayWinConditionCheck can push this check back by
            // extending countDown.
            CheckIfLevelIsFinished();

            if (onMoveBallEvent != null)
            {
                onMoveBallEvent.Invoke();
            }
        }
        else
        {
            GA.API.Design.NewEvent("wrong_move:" 
                + (GameDataManagement.currentLevel + 1) 
                + ":" + Instance.levelInfo.checksum 
                + ":" + LivesCounter.lives 
                + ":" + GameDataManagement.LoadLevelScoreDataAsStars(Instance.levelInfo.checksum) 
                + ":" + "white");

            // A blocked move snaps the ball back to its cell and changes no counters.
            ball.ReturnToPosition();
            yield return null;
        }
    }

    public void SetupMovesAndTime()
    {
        // Redraws both counters from the stored limits. The Setup methods draw before they update
        // the unknown flags, so this second pass shows the right form.
        SetupNumberOfMoves(lastKnownMoves);
        SetupTimeCount(lastKnownTime);
    }

    public void SetGameType( string type )
    {
        if( gameType != null ) gameType.text = type;   
    }

    public void SetLevelInfo( LevelInfo levelInfo )
    {
        // Assigned first because the counter displays read levelInfo.type.
        this.levelInfo = levelInfo;

        try
        {  
            Debug.Log(levelInfo.type);
            // If either parse throws, the catch resets both limits to zero and skips the level ID
            // lookup, even when the moves value parsed correctly.
            SetupNumberOfMoves(int.Parse(levelInfo.moves));
            SetupTimeCount(float.Parse(levelInfo.time));
            SetGameType(levelInfo.type);
            GameDataManagement.currentLevel = World.FindLevelID(levelInfo);
        } catch 
        {
            Debug.Log("Loading from storage issue. Numbers are filled manually instead.");
            SetupNumberOfMoves(0);
            SetupTimeCount(0);
            SetGameType("Unknown");
        }

        levelCleared = false;
        // A fresh stack means an undo cannot reach back into a previous attempt.
        undoStack = new Stack<List<UndoStructure>>();
        LevelBuilder.Instance.PrepareLevel(levelInfo.data);

        if (blocker != null)
        {
            blocker.SetActive(true);
		}

        // With zero lives this shows the out-of-lives popup. Otherwise it shows the objective
        // popup, or, in the editor scene, the extra editor controls.
        OutOfLivesChecker();
        SetupMovesAndTime();
    }

    public void Back()
    {
        // Logs the quit with the current lives, then loads the level selection scene.
        GA.API.Design.NewEvent("level_select:quit:" + LivesCounter.lives);
        ScreenManager.Instance.LoadScene("02 Levels");
    }
    public void ConfirmBack()
    {
        ConfirmExitPopup.Instance.Popup();
    }

    public void ConfirmRestart()
    {
        // A move has already cost a life in this attempt, so the player is asked to confirm.
        // Otherwise the restart happens at once through RestartTopBar.
        if (alreadySubtractedLives)
        {
            Debug.Log("You will lose a life!");
            ConfirmRestartPopup.Instance.Popup();
        } else
        {
            RestartTopBar();
        }
    }

    public void Restart()
    {
        // A restart shows the top bar, clears the stop flag and the life flag, then reloads the
        // same level data through SetLevelInfo.
        ToggleTopBar("show");
        ResumeGame();
        alreadySubtractedLives = false;
        SetLevelInfo(levelInfo);
    }

    public void RestartAfterWinning()
    {
        // Logs the time used and moves left (limit minus counter) before the restart resets them.
        GA.API.Design.NewEvent("retry:win:"
            + (GameDataManagement.currentLevel + 1)
            + ":" + Instance.levelInfo.checksum
            + ":" + LivesCounter.lives
            + ":" + GameDataManagement.LoadLevelScoreDataAsStars(Instance.levelInfo.checksum)
            + ":" + Instance.levelInfo.type
            + ":" + (GameController.lastKnownTime - Instance.remainingTime)
            + ":" + (GameController.lastKnownMoves - Instance.numberOfMoves));

        ToggleTopBar("show");
        ResumeGame();
        alreadySubtractedLives = false;
        SetLevelInfo(levelInfo);
    }

    public void RestartTopBar()
    {
        // Same as RestartAfterWinning, but the event is logged under the top-bar retry name.
        GA.API.Design.NewEvent("retry:bar:"
            + (GameDataManagement.currentLevel + 1)
            + ":" + Instance.levelInfo.checksum
            + ":" + LivesCounter.lives
            + ":" + GameDataManagement.LoadLevelScoreDataAsStars(Instance.levelInfo.checksum)
            + ":" + Instance.levelInfo.type
            + ":" + (GameController.lastKnownTime - Instance.remainingTime)
            + ":" + (GameController.lastKnownMoves - Instance.numberOfMoves));

        ToggleTopBar("show");
        ResumeGame();
        alreadySubtractedLives = false;
        SetLevelInfo(levelInfo);
    }
	
    /// <summary>
    /// Drag distance in world units, measured at depth 10, that turns a drag into a move. Below it
    /// the ball only follows the finger.
    /// </summary>
    public static float minimumMovementDistance = 48;
    /// <summary>
    /// The current level's move and time limits. Zero means no limit. They are static so the score
    /// and analytics code can read them through the class.
    /// </summary>
    public static int lastKnownMoves;
    public static float lastKnownTime;
    /// <summary>
    /// The whole second seen on the previous clock tick. It makes the Time-level pulse and beep
    /// fire once per second.
    /// </summary>
    private int lastSecond;
    /// <summary>
    /// Set by the first move of an attempt, so later moves in that attempt cost no further life.
    /// </summary>
    public static bool alreadySubtractedLives;
    public void UpdateNumberOfMoves()
    {
        // Example: with a limit of 20 the counter goes 20, 19, 18. With no limit it goes 0, 1, 2.
        if (unknownMoveCount) {
            UpdateNumberOfMoves(numberOfMoves += 1);
        }
        else {
            UpdateNumberOfMoves(numberOfMoves -= 1);
        }
    }

    public void SetupNumberOfMoves(int amount)
    {
        GameController.lastKnownMoves = amount;
        UpdateNumberOfMoves(amount);
        // A zero amount marks the level as having no move limit.
        if (amount == 0) {
            unknownMoveCount = true;
        }
        else {
            unknownMoveCount = false;   
        }
    }

    public void UpdateNumberOfMoves(int amount) {
        numberOfMoves = amount;
        SetMovesCounter(numberOfMoves);
    }

    void OutOfMovesChecker() {
        // The out-of-moves popup is only for "Moves" levels with a known limit. Setting
        // gameIsComplete makes it fire once.
        if (numberOfMoves <= 0 && levelInfo.type == "Moves" && !gameIsComplete && !unknownMoveCount) {
            // Setting the stop flag keeps this popup from firing again until GiveMoreMoves clears
            // it.
            gameIsComplete = true;
            OutOfMoves.Instance.Popup();
        }
    }

    void SetTimeCounter(int value)
    {
        // On Normal and Boss levels with a limit, outside the editor, the display shows elapsed
        // time as limit minus value. Example: limit 60 and value 45 shows 15. Other level types
        // show the value itself.
        if (Application.loadedLevelName != "07 Level Editor" && !unknownTime && (levelInfo.type == "Normal" || levelInfo.type == "Boss")) {
            timeCounter.text = (((int)GameController.lastKnownTime) - value).ToString();
        }
        else {
            timeCounter.text = value.ToString();
        }
    }

    void SetMovesCounter(int value)
    {
        // The same rule applies to moves. On a Normal level with a limit of 20 and a counter of 8,
        // the display shows 12 moves made.
        if (Application.loadedLevelName != "07 Level Editor" && !unknownMoveCount && (levelInfo.type == "Normal" || levelInfo.type == "Boss")) {
            movesCounter.text = (lastKnownMoves - value).ToString();
        }
        else {
            movesCounter.text = value.ToString();
        }
    }

    public void SetupTimeCount( float amount )
    {
        GameController.lastKnownTime = amount;
        remainingTime = amount;
        SetTimeCounter((int) remainingTime);
        // A zero amount marks the level as untimed, so the clock counts up.
        if ( amount == 0 ) {  
            unknownTime = true;
        } else {
            unknownTime = false;
        }
    }

    public void UpdateTimeCount( float amount )
    {
        if (unknownTime) {
            remainingTime += amount;
        }
        else {
            remainingTime -= amount;
        }
        // Truncation plus one makes a Time level with 59.4 seconds left show 60, and one with 0.3
        // seconds left show 1.
        SetTimeCounter((int) remainingTime + 1);

        // On Time levels the top bar pulses each time the whole second changes, and a beep plays
        // when fewer than 10 seconds are left.
        if (levelInfo.type == "Time" && lastSecond != (int)remainingTime) {
            GameplayTopbar.Instance.PulseTime();
            if ((int)remainingTime < 10)
            {
                gameObject.audio.clip = beepSound;
                gameObject.audio.pitch = 1;
                gameObject.audio.Play();
            }
        }
        lastSecond = (int)remainingTime;

        // Once time runs out on a Time level, setting the stop flag stops Update from ticking the
        // clock, so the popup appears once. On other level types the clock may go negative, and
        // the score rewards that.
        if (remainingTime < 0 && levelInfo.type == "Time") {
            gameIsComplete = true;
            SetTimeCounter(0);
            TimeIsUp.Instance.Popup();
        }
    }

    public void OutOfLivesChecker() {
        if( LivesCounter.lives == 0 ) {
            OutOfLives.Instance.Popup();
        } else if (Application.loadedLevelName != "07 Level Editor") {
            ObjectivePopup.Instance.Popup();
        } else {
            ScreenManager.ShowExtraThings();
        }
    }

    public void GiveMoreLives() {
        LivesCounter.Instance.GetFullSetOfLives();
    }

    public void GiveMoreTime( float addedTime )
    {
        // Clearing the stop flag resumes input and the clock after the time-up popup.
        gameIsComplete = false;
        remainingTime += addedTime;
        SetTimeCounter((int) remainingTime);
    }

    public void GiveMoreMoves() {
        gameIsComplete = false;
        // Sets the counter to 10 rather than adding 10.
        UpdateNumberOfMoves(10);
    }

    public void GiveMoreMoves( int more ) {
        gameIsComplete = false;
        UpdateNumberOfMoves(numberOfMoves + more);
    }

    public void TempLockMovement() {
        controlEnabled = false;
        // Input stays off for 0.25 s. Update re-enables it once countDown reaches zero, provided
        // the game is not stopped.
        countDown = 0.25f;
	}

    public void DelayWinConditionCheck()
    {
        // This extends any wait in progress without touching controlEnabled, so the win check in
        // MoveBallAction runs later.
        countDown = 0.5f;
    }

    /// <summary>
    /// Offset from the finger's world point to the ball's centre at pick time, so the dragged ball
    /// keeps its grip point.
    /// </summary>
    Vector3 fingerBallDistance = Vector3.zero;
    Vector3 fingerStartPos;
    Vector3 fingerCurrentPos;
    Vector3 deltaFingerPos;
    float deltaX;
    float deltaY;
    RaycastHit hit;
    /// <summary>
    /// The ball picked last by the mouse, which the arrow keys also move. It stays null until a
    /// ball is picked.
    /// </summary>
    BallScript ball = null;
    Vector2 fingerDeltaPosition;
    Vector2 ballDeltaPosition;

    Vector3 ballPositionBeganPhase;
    /// <summary>
    /// Set once a drag has triggered a move, so one press produces at most one move.
    /// </summary>
    bool inputLocked = false;
    /// <summary>
    /// True while a picked white, red or blue ball is being held.
    /// </summary>
    bool whiteBallMovementEnabled = false;
    float lastCountDown = 0.0f;

    void Update()
    {
        // Stays Other unless a key or drag picks a direction.
        Direction direction = Direction.Other;

        //CONTROLLER
        if( !gameIsComplete && controlEnabled && ball != null) {
            // Keys work only after a ball has been picked with the mouse, while the game runs and
            // input is unlocked.
            if ( Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) ) {
                if ( Input.GetKeyDown( KeyCode.RightArrow ) ) {
                    direction = Direction.Right;
                }
                else if ( Input.GetKeyDown( KeyCode.LeftArrow ) ) {
                    direction = Direction.Left;
                }
                else if ( Input.GetKeyDown( KeyCode.UpArrow ) ) {
                    direction = Direction.Up;
                }
                else if ( Input.GetKeyDown( KeyCode.DownArrow ) ) {
                    direction = Direction.Down;
                }

                StartCoroutine(MoveBallAction(ball, direction, true));
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Undo on Space is not gated by the stop flag or the input lock.
            UndoLastMove();
        }

        if (countDown > 0.0f)
        {
            countDown -= Time.deltaTime;
        }

        // Unlock the controls after countdown has reached zero
        if (countDown <= 0.0f && !gameIsComplete) {
            controlEnabled = true;
        }

        lastCountDown = countDown;

        // On non-Time levels the clock starts only once the move counter has left its starting
        // value. On Time levels it starts once the objective popup reports ready. The editor
        // branch is reached only for Time levels whose popup is not ready, and there the first
        // move starts the clock.
        if (levelInfo.type != "Time") {
            if (lastKnownMoves != numberOfMoves && !gameIsComplete) {
                UpdateTimeCount(Time.deltaTime);
            }
        }
        else if (ObjectivePopup.ready && !gameIsComplete) {
            UpdateTimeCount(Time.deltaTime);
        }
        else if (Application.loadedLevelName == "07 Level Editor" && lastKnownMoves != numberOfMoves && !gameIsComplete)
        {
            UpdateTimeCount(Time.deltaTime);
        }

        // MOUSE CONTROL
        if ( !gameIsComplete ) {
            // Check for mouse down
            if (Input.GetMouseButton(0) && controlEnabled ) {
                if ( !whiteBallMovementEnabled ) {

                    Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                    // Picks whatever collider lies under the cursor within 250 units of the
                    // camera.
                    if( Physics.Raycast( ray, out hit, 250 ) )
                    {
                        // If hit
                        if( hit.collider.gameObject.tag == "WhiteBall"
                           || hit.collider.gameObject.tag == "RedBall"
                           || hit.collider.gameObject.tag == "BlueBall") {
                            ball = hit.collider.gameObject.GetComponent<BallScript>();

                            print ( hit.collider.gameObject.name + " was hit.");
                            whiteBallMovementEnabled = true;

                            // Stuff so we can do the math
                            fingerDeltaPosition = Input.mousePosition;
                            ballPositionBeganPhase = hit.collider.gameObject.transform.position;

                            inputLocked = false;

                            // Vector Math - Locking unnecessary motions
                            fingerBallDistance = ballPositionBeganPhase - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                            fingerStartPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

                            // Enlarges the held ball. MoveBallAction shrinks it back when a move
                            // goes through.
                            iTween.ScaleTo( ball.gameObject, Vector3.one * 1.1f, 0.2f );
                        }
                        else if( hit.collider.gameObject.tag == "BlackBall" ) {

                            ball = hit.collider.gameObject.GetComponent<BallScript>();
                            
                            // Bomb mode with at least one bomb left destroys the tapped black ball
                            // and uses up one bomb.
                            if( BlackBallDestroyer.blackBallDestructionMode &&
                               BlackBallDestroyer.destroyer > 0) {

                                //Decrease Bomb
                                BlackBallDestroyer.Instance.DecreaseDestroyerByOne();

                                // NUKE
                                ParticleSystem particlesClone = (ParticleSystem)Instantiate(explosion);
                                particlesClone.transform.position = ball.transform.position;
                                // Moves the explosion 20 units along negative z relative to the
                                // ball.
                                particlesClone.transform.Translate(0, 0, -20);
                                particlesClone.Play();
                                Destroy(ball.gameObject);

                                gameObject.audio.clip = explosionSound;
                                gameObject.audio.Play();

                                // Toggles bomb mode after each use, so a second bomb needs the
                                // mode chosen again.
                                BlackBallDestroyer.Instance.ToggleMode();

                                if (onDestroyBallEvent != null)
                                {
                                    onDestroyBallEvent.Invoke();
                                    Debug.Log("Event: A ball was destroyed");
                                }

                                GA.API.Design.NewEvent("bomb_use:"
                                    + (GameDataManagement.currentLevel + 1)
                                    + ":" + Instance.levelInfo.checksum
                                    + ":" + LivesCounter.lives
                                    + ":" + GameDataManagement.LoadLevelScoreDataAsStars(Instance.levelInfo.checksum));                                        
                            } else {
                                // Tapping a black ball without a bomb locks input briefly and
                                // shakes the ball. It is logged as a wrong move, and leaves no ball
                                // for the keys to move.
                                TempLockMovement();
                                iTween.ShakePosition( ball.gameObject, new Vector3(8,8,0), 0.2f );
                                gameObject.audio.clip = blackBallErrorSound;
                                gameObject.audio.Play();

                                GA.API.Design.NewEvent("wrong_move:"
                                    + (GameDataManagement.currentLevel + 1)
                                    + ":" + Instance.levelInfo.checksum
                                    + ":" + LivesCounter.lives
                                    + ":" + GameDataManagement.LoadLevelScoreDataAsStars(Instance.levelInfo.checksum)
                                    + ":" + "black");
                                ball = null;
                            }
                        }
                        else if( hit.collider.gameObject.tag == "Rotateable Dash Hole" && Input.GetMouseButtonDown(0)) {
                            // Only the press frame counts, so holding the button rotates the hole
                            // just once.
                            hit.collider.gameObject.SendMessage("Rotate");
                        }           
                    } else if (ball != null) {
                        // A miss while a ball is selected refreshes the recorded start position
                        // from where that ball now stands.
                        ballPositionBeganPhase = ball.transform.position;
				    }
			    } else if( !inputLocked && whiteBallMovementEnabled ) {
                    // Calculate Delta
                    ballDeltaPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - fingerDeltaPosition;

                    fingerCurrentPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

                    deltaFingerPos = fingerCurrentPos - fingerStartPos;

                    // The larger axis of the drag decides between vertical and horizontal, so a
                    // diagonal drag counts only along its dominant axis.
                    if (Mathf.Abs(deltaFingerPos.y) > Mathf.Abs(deltaFingerPos.x)) {
                        // Below the threshold the ball follows the finger along that axis only.
                        // The other coordinate stays at its pick value, and z is set to -1.
                        // Example: a 30-unit upward drag just slides the ball, while a 50-unit one
                        // triggers Up.
                        if (Mathf.Abs(deltaFingerPos.y) < minimumMovementDistance) {
                            Vector3 fingerPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

                            Vector3 newBallPosition = new Vector3(ballPositionBeganPhase.x,
                                fingerPosition.y + fingerBallDistance.y, -1);
                            ball.gameObject.transform.position = newBallPosition;
                            ball.targetPos = newBallPosition;
                        }
                        else {
                            if (deltaFingerPos.y > 0) {
                                direction = Direction.Up;
                                StartCoroutine(MoveBallAction(ball, direction, true));
                                
                            }
                            else {
                                direction = Direction.Down;
                                StartCoroutine(MoveBallAction(ball, direction, true));
                            }
                            // Locks further moves until the button is released.
                            inputLocked = true;
                        }
                    }
                    else {
                        if (Mathf.Abs(deltaFingerPos.x) < minimumMovementDistance) {
                            Vector3 fingerPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                            Vector3 newBallPosition = new Vector3(fingerPosition.x + fingerBallDistance.x,
                                ballPositionBeganPhase.y, -1);
                            ball.gameObject.transform.position = newBallPosition;
                            ball.targetPos = newBallPosition;
                        }
                        else {
                            if (deltaFingerPos.x > 0) {
                                direction = Direction.Right;
                                StartCoroutine(MoveBallAction(ball, direction, true));
                            }
                            else {
                                direction = Direction.Left;
                                StartCoroutine(MoveBallAction(ball, direction, true));
                            }
                            inputLocked = true;
                        }
                    }
			    }
		    } else if( Input.GetMouseButtonUp(0) )  {
                // A release before the threshold snaps the held ball back to its cell.
                if (!inputLocked && whiteBallMovementEnabled)
                {
				    ball.ReturnToPosition();
			    }

                whiteBallMovementEnabled = false;
		    }
        }
    }

    private void ToggleTopBar( string setState = null ) {
        // The top bar is found by tag each call.
        GameObject topBarObject = GameObject.FindGameObjectWithTag( "TopBar" );

        // "hide" tips the bar to -90 degrees on x over 0.7 s, and "show" springs it back to 0. Any
        // other value only logs a message.
        if ( setState == "hide" ) {
            iTween.RotateTo( topBarObject,
			        iTween.Hash( "x", -90f, "time", 0.7f, "easeType", iTween.EaseType.easeInBack ) );
        }
        else if ( setState == "show" ) {
            iTween.RotateTo( topBarObject,
			        iTween.Hash( "x", 0f, "time", 0.7f, "easeType", iTween.EaseType.spring ) );
        }
        else {
            Debug.Log ( "Please set the parameter to either \"show\" or \"hide\"");
        }
    }
}
