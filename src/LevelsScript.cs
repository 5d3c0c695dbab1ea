/*
 * Drives a horizontal level-select strip of four worlds, each one stepSize wide. Start scales
 * stepSize to the screen and may jump ahead to the world after the last finished level. Update
 * turns arrow keys into one-step moves, and turns a mouse or touch drag into live dragging of the
 * tables object followed by a snap on release. The static targetX is the resting x, kept between 0
 * and minus three steps. Every move recomputes currentStageHighlight from targetX before iTween
 * eases this object there.
 */
using UnityEngine;
using System.Collections;

public class LevelsScript : MonoBehaviour 
{

    public GameObject tables;
    private Vector3 tablesStartingPosition;
    public float stepSize = 640;
    private Vector3 startingPoint;
    private Vector3 endPoint;
    private Vector3 deltaPoint;

    public float swipeThreshold = 50f;
    public static int currentStageHighlight = 1;
    public static float targetX;
    public GameObject firstBackground;
    private int numberOfWorlds = 4;
    public GameObject lastBackground;

    public static bool isSwiping;

	// Use this for initialization
	void Start () 
    {
    //check the aspect ratio to find how much wider (if more) than the 960x640 layout the current device is.
        float aspectRatio = ((float)Screen.height/(float)Screen.width);
        // For a screen 768 wide and 1024 tall the ratio is 1.333 and fitWidth is 960/853 = 1.125,
        // so stepSize becomes 720. A 640x960 screen gives exactly 1, and the clamp keeps the
        // factor between 1 and 2.
        float fitWidth = (960)/(aspectRatio * 640);
        Debug.Log("AspectRatio: " + aspectRatio + "\nFitWidth: " + fitWidth);
        fitWidth = Mathf.Clamp(fitWidth, 1f, 2f);
        stepSize *= fitWidth;
	    // targetX is static, so it is reset here; a value left from an earlier visit would
	    // otherwise survive the scene load.
	    targetX = 0;
        // The coroutine rechecks only lastFinishedLevel, so a currentLevel of 20 or more on its
        // own starts it without any move.
        if(GameDataManagement.lastFinishedLevel >= 19 || GameDataManagement.currentLevel >= 20)
        {
            StartCoroutine(WaitThenMoveRight());
        }
	}

    IEnumerator WaitThenMoveRight()
    {
        yield return new WaitForSeconds(0.1f);
        if(GameDataManagement.lastFinishedLevel >= 19)
        {
            // Integer division maps finished levels to whole worlds of 20: 19 gives 1 step, 39
            // gives 2, and 79 gives 4, which MoveRight caps at the last world.
            MoveRight((GameDataManagement.lastFinishedLevel+1) / 20);
        }
    }
	
    void MoveRight(int times)
    {
        // The target stops at the last world, however many times the caller asks for.
        if(targetX > -(stepSize*(numberOfWorlds-1)))
        {
            targetX = Mathf.Max(targetX - stepSize * times, -(stepSize*(numberOfWorlds-1)));
            // The highlight is the 1-based world number: targetX -1280 with a 640 step gives 2 + 1
            // = 3.
            currentStageHighlight = (int)(((-targetX)/stepSize))+1;
            print(currentStageHighlight);
            // The tween moves this object, while a drag moves tables. y and z come from
            // tablesStartingPosition, which stays zero until the first press records it.
            iTween.MoveTo(this.gameObject, new Vector3(targetX, tablesStartingPosition.y, tablesStartingPosition.z ), 0.5f);
        }

    }

    void MoveRight()
    {
        // A press at the last world fails this check and does nothing.
        if(targetX > -(stepSize*(numberOfWorlds-1)))
        {
            targetX -= stepSize;
            currentStageHighlight = (int)(((-targetX)/stepSize))+1;
            print(currentStageHighlight);
            iTween.MoveTo(this.gameObject, new Vector3(targetX, tablesStartingPosition.y, tablesStartingPosition.z ), 0.5f);
        }

    }

    void MoveLeft()
    {
        if(targetX < 0)
        {
            targetX += stepSize;
            currentStageHighlight = (int)(((-targetX)/stepSize))+1;
            print(currentStageHighlight);
            iTween.MoveTo(this.gameObject, new Vector3(targetX, tablesStartingPosition.y, tablesStartingPosition.z ), 0.5f);
        }
    }

	// Update is called once per frame
	void Update () 
    {
        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MoveLeft();
        }
        else if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            MoveRight();
        }

        //DRAG THE LEVELS TILL X
        if(Input.GetMouseButton(0)) //if touch button is held down
        {
            // Runs only on the first frame of a press, recording where the pointer and the tables
            // started; later frames measure from these.
            if(Input.GetMouseButtonDown(0))
            {
                deltaPoint = Vector3.zero;
                startingPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                tablesStartingPosition = tables.transform.position;
                    
            }
            if(Input.GetMouseButton(0))
            {
                endPoint =  Camera.main.ScreenToWorldPoint( new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
                deltaPoint = endPoint - startingPoint;
                 // With x clamped to one step, a single drag moves the strip at most one world
                 // from where it started.
                 deltaPoint = new Vector3 (Mathf.Clamp (deltaPoint.x, -stepSize, stepSize),  deltaPoint.y,  deltaPoint.z);
                // Movement of more than 10 units counts as a swipe, and isSwiping stays set until
                // 0.25 s after release.
                if(deltaPoint.magnitude > 10 ) //if dragged far enough. Allows tapping without counting as a swipe
                { 
                    isSwiping = true;
                    
                }
                tables.transform.position = tablesStartingPosition + new Vector3(deltaPoint.x,0,0);
                // Lets the strip overshoot by 50 before the first world and by 100 past the last.
                tables.transform.position = new Vector3(Mathf.Clamp(tables.transform.position.x, (-(stepSize*(numberOfWorlds-1))-100), 50), tables.transform.position.y, tables.transform.position.z);
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            // On release, a horizontal drag beyond swipeThreshold picks a neighbouring world. A
            // right drag (positive x) goes back toward world 1, and a left drag goes on. Shorter
            // drags only log and snap back.
            if(Mathf.Abs(deltaPoint.x) > swipeThreshold)
            {
                if(deltaPoint.x >(swipeThreshold) && (targetX <= -(stepSize)))
                {
                    targetX += stepSize;
                    currentStageHighlight = (int)(((-targetX)/stepSize))+1;
                    Debug.Log("1 + " + currentStageHighlight); 
                    // The event name carries the newly chosen world number.
                    GA.API.Design.NewEvent("more_levels:"+currentStageHighlight);
                }    
                else if(deltaPoint.x >(swipeThreshold) && (targetX >= 0))
                {
                    Debug.Log("2");
                }
                else if(deltaPoint.x < (-swipeThreshold) && (targetX > -(stepSize*(numberOfWorlds-1))))
                {
                    targetX -= stepSize;
                    currentStageHighlight = (int)(((-targetX)/stepSize))+1;
                    Debug.Log("3 + " + currentStageHighlight);
                    GA.API.Design.NewEvent("more_levels:"+currentStageHighlight);
                }
                else if(deltaPoint.x < (-swipeThreshold) && (targetX <= -640))
                {
                    Debug.Log("4");
                }
            }
            else
            {
                Debug.Log("5");
            }

            // Each release eases back to targetX, whether it is a new world or the old one, which
            // undoes any leftover drag offset.
            iTween.MoveTo(this.gameObject, new Vector3(targetX, tablesStartingPosition.y, tablesStartingPosition.z ), 0.25f);
            // Clears isSwiping after the same 0.25 s that the snap tween takes.
            StartCoroutine(DelayDisabling());
        }
    }

    IEnumerator DelayDisabling()
    {
        yield return new WaitForSeconds(0.25f);
        isSwiping = false;
    }

    private void Back()
    {
        GameDataManagement.currentLevel = 0;
        ScreenManager.Instance.Back();
    }
}
