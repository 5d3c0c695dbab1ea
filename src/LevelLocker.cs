/*
 * Locks every registered tile whose level comes after the first level with no saved score.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelLocker : MonoBehaviour
{

    public static List<LevelBoxScript> levelBoxes = new List<LevelBoxScript>();

    void Start()
    {

        int score = GameDataManagement.LoadLevelData(World.Levels[0].checksum);
        int highestLevelId = World.Levels.Count - 1;
        // Example: levels 0 and 1 have scores but 2 has none, so highestLevelId is 2 and tiles
        // named 4 and up lock.
        for (int i = 0; i < World.Levels.Count - 1; i++) {
            score = GameDataManagement.LoadLevelData(i);
            if (score == 0) {
                highestLevelId = i;
                break;
            }
        }

        levelBoxes.RemoveAll(levelBox => levelBox == null); // tiles of a visit that ended without a level start
        foreach (LevelBoxScript levelBox in levelBoxes) {
            if (int.Parse(levelBox.gameObject.name)-1 > highestLevelId) {
                levelBox.LockLevel();
            }
        }

    }

    void Update()
    {

    }

}
