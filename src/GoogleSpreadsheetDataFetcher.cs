/*
 * Builds a horizontal, scrollable row of level items from a list of LevelInfo and applies a level
 * chosen by name. Awake stores the component in the static Instance, and Start fills the row from
 * World.Levels. GetLevels swaps in a new list and rebuilds through that Instance. LoadLevel hands
 * the matching level to GameController and shows its message.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoogleSpreadsheetDataFetcher : MonoBehaviour
{
    public static List<LevelInfo> levels;
    public GameObject levelSelectionPrefab;
    public GameObject parent;
    public tk2dUIScrollableArea scrollableArea;
    public GameObject levelBack;
    public tk2dTextMesh currentSelectedLevel;

    public static GoogleSpreadsheetDataFetcher Instance;


	void Awake ()
	{
		Instance = this;
	}

    void Start()
    {
		levels = World.Levels;
		ShowListItems ();
    }

	/// <summary>
	/// Needs Awake to have run first, since it rebuilds through Instance.
	/// </summary>
	public static void GetLevels (List<LevelInfo> newLevels)
	{
		levels = newLevels;
		Instance.ShowListItems ();
	}

	public void ShowListItems ()
	{
		for ( int i=0; i<levels.Count; i++ ) {
				
			var item = Instantiate (levelSelectionPrefab, levelSelectionPrefab.transform.position, levelSelectionPrefab.transform.rotation) as GameObject;
			var currentPos = item.transform.position;

			item.transform.parent = parent.transform;
			item.transform.localPosition = currentPos;
			// Each item moves 105 units further along its own x axis, so the third item (i=2) sits
			// 210 along.
			item.transform.Translate ( 105 * i, 0f, 0f);

			item.SendMessage ("SetText", 
			                  (i+1)+"-"+levels [i].table + "\n" + 
			                  levels [i].name + "\n" + 
			                  levels [i].type);
			// The object name becomes the level name, which is the key LoadLevel searches by.
			item.name = levels [i].name;
		}
		// Measured only after every item exists, so the scroll range covers them all.
		scrollableArea.ContentLength = scrollableArea.MeasureContentLength ();
	}

	void LoadLevel(string name)
	{
		// Takes the first level with this name; if none matches, nothing changes.
		var r = levels.Find(x => x.name == name);

		if(r != null)
		{
			GameController.Instance.levelInfo = r;
			LevelSpot.UpdateAllLooks();
			currentSelectedLevel.text = "CURRENT LEVEL:\n" + r.message;
            currentSelectedLevel.Commit();
            GameController.Instance.SetLevelInfo( r );
		    ScreenManager.ShowExtraThings();
		}
	}

    void Disable()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
	
    }
}
