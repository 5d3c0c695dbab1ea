/*
 * Turns an 8x8 array of packed cell values into scene objects. It builds a hole object per cell
 * with a ball on top, links neighbouring cells, pairs red and blue twins, sets arrow directions
 * and hands the list of goals to GameController. PrepareLevel drives the build in passes, using
 * BuildCell for each cell and CellPosition for placement. It records every object it makes so
 * DestroyLevelAssets can clear the previous board first. In the gameplay scene, Start hands
 * GameController the chosen level at the end of the first frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds a level's board from the prefabs the scene hands in: a cell for each hole, a ball on it,
/// neighbours, twins, arrows and goals.
/// </summary>
public class LevelBuilder : MonoBehaviour
{
    public static LevelBuilder Instance;

    public GameObject holePrefab;
    public GameObject goalPrefab;
    public GameObject arrowHolePrefab;
    public GameObject rotateableArrowHolePrefab;
    public GameObject whiteBallPrefab;
    public GameObject blackBallPrefab;
    public GameObject redBallPrefab;
    public GameObject blueBallPrefab;

    /// <summary>
    /// Indexed by ball kind minus 2, in the same order as the prefab array in PrepareLevel; the
    /// colour also forms the ball's tag.
    /// </summary>
    static readonly string[] ballColours = { "White", "Black", "Red", "Blue" };

    /// <summary>
    /// Every cell and ball made since the last clear, so DestroyLevelAssets can remove the whole
    /// board.
    /// </summary>
    List<GameObject> levelAssets = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        // GameController.Start of this same frame resets its level info, so the chosen level is
        // set at the end of the frame. The level editor builds only through its own calls.
        if (Application.loadedLevelName == "Semi Gameplay")
        {
            yield return new WaitForEndOfFrame();
            GameController.Instance.SetLevelInfo(World.Levels[GameDataManagement.currentLevel]);
        }
    }

    /// <summary>
    /// Expects data indexed [row, col], with row 0 at the top. Each value packs the hole kind in
    /// the hundreds, the ball kind in the tens and a twin id or arrow direction in the units. Cells
    /// are built first, then linked, then given balls, so every ball lands on a finished cell.
    /// </summary>
    public void PrepareLevel(int[,] data)
    {
        // Clearing first lets a second call replace the board without leaving the old objects
        // behind.
        DestroyLevelAssets();

        // Stays null where no hole was built; the later passes rely on this to leave gaps and to
        // skip balls.
        Grid[,] grids = new Grid[8, 8];
        // Filled in row-major order, so GameController receives the goals top row first.
        List<Grid> goals = new List<Grid>();

        for (int row = 0; row < 8; row++)
        {
            for (int col = 0; col < 8; col++)
            {
                Grid grid = BuildCell(data[row, col], row, col);
                if (grid != null)
                {
                    grids[row, col] = grid;
                    if (grid.goal)
                    {
                        goals.Add(grid);
                    }
                }
            }
        }

        // Neighbours link only existing cells; a cell without a hole leaves a gap.
        for (int row = 0; row < 8; row++)
        {
            for (int col = 0; col < 8; col++)
            {
                Grid grid = grids[row, col];
                if (grid != null)
                {
                    grid.up = row > 0 ? grids[row - 1, col] : null;
                    grid.down = row < 7 ? grids[row + 1, col] : null;
                    grid.left = col > 0 ? grids[row, col - 1] : null;
                    grid.right = col < 7 ? grids[row, col + 1] : null;
                }
            }
        }

        // Balls of the same colour and identifier are twins, paired as they come.
        Dictionary<int, BlueBallScript> blueBalls = new Dictionary<int, BlueBallScript>();
        Dictionary<int, RedBallScript> redBalls = new Dictionary<int, RedBallScript>();
        GameObject[] ballPrefabs = { whiteBallPrefab, blackBallPrefab, redBallPrefab, blueBallPrefab };

        for (int row = 0; row < 8; row++)
        {
            for (int col = 0; col < 8; col++)
            {
                // Example: 354 gives kind 5 (blue) and id 4; 425 gives kind 2 (white), whose units
                // digit this pass does not use.
                int kind = data[row, col] / 10 % 10;
                int id = data[row, col] % 10;
                // Tens outside 2 to 5, such as 1 for no ball, place nothing, and a ball on a cell
                // without a hole is dropped.
                if (kind < 2 || kind > 5 || grids[row, col] == null)
                {
                    continue;
                }

                string colour = ballColours[kind - 2];
                // The ball sits at z = -1 against its cell's 0, at the same x and y.
                GameObject ballObject = (GameObject)Instantiate(ballPrefabs[kind - 2], CellPosition(row, col, -1), Quaternion.identity);
                ballObject.name = "Ball: " + colour + " - Row: " + row + " Column: " + col;
                ballObject.tag = colour + "Ball";
                levelAssets.Add(ballObject);

                BallScript ball = ballObject.GetComponent<BallScript>();
                ball.SetGrid(grids[row, col]);

                if (kind == 5)
                {
                    BlueBallScript blueBall = ballObject.GetComponent<BlueBallScript>();
                    blueBall.SetID(id);
                    BlueBallScript twin;
                    // A first ball with an id waits in the dictionary; the next one with that id
                    // pairs with it and frees the id. A third starts a new pair, and a ball left
                    // over gets no twin. Red balls use their own dictionary, so equal ids of
                    // different colours never pair.
                    if (blueBalls.TryGetValue(id, out twin))
                    {
                        blueBall.SetBlueBallTwin(twin.gameObject);
                        twin.SetBlueBallTwin(ballObject);
                        blueBalls.Remove(id);
                    }
                    else
                    {
                        blueBalls[id] = blueBall;
                    }
                }
                else if (kind == 4)
                {
                    RedBallScript redBall = ballObject.GetComponent<RedBallScript>();
                    RedBallScript twin;
                    if (redBalls.TryGetValue(id, out twin))
                    {
                        redBall.redBallTwin = twin;
                        twin.redBallTwin = redBall;
                        redBalls.Remove(id);
                    }
                    else
                    {
                        redBalls[id] = redBall;
                    }
                }
            }
        }

        GameController.Instance.AssignGoals(goals);
    }

    Grid BuildCell(int value, int row, int col)
    {
        // Example: 425 gives hole 4, an arrow hole facing 5 % 4 = 1, Up. Hundreds outside 2 to 5,
        // such as 1 for no hole, build no cell.
        int hole = value / 100 % 10;
        GameObject prefab;
        string kind;

        switch (hole)
        {
            case 2:
                prefab = holePrefab;
                kind = "Hole";
                break;
            case 3:
                prefab = goalPrefab;
                kind = "Goal";
                break;
            case 4:
                prefab = arrowHolePrefab;
                kind = "Dash Hole";
                break;
            case 5:
                prefab = rotateableArrowHolePrefab;
                kind = "Rotateable Dash Hole";
                break;
            default:
                return null;
        }

        GameObject cell = (GameObject)Instantiate(prefab, CellPosition(row, col, 0), Quaternion.identity);
        cell.name = "Row: " + row + " Column: " + col + " - " + kind;
        levelAssets.Add(cell);

        Grid grid = cell.GetComponent<Grid>();
        // Only cells whose hundreds digit is 3 get the goal flag, which drives arrival flashing in
        // Grid.Update.
        grid.goal = hole == 3;

        // Both arrow kinds need a DirectionalGrid on their prefab, or this cast throws. The units
        // modulo 4 map 0 to Right, 1 Up, 2 Left and 3 Down, never to Other.
        if (hole >= 4)
        {
            ((DirectionalGrid)grid).SetDirection((Direction)(value % 10 % 4));
        }
        if (hole == 5)
        {
            // Unity accepts only tags defined in the project, as with the ball tags above.
            cell.tag = "Rotateable Dash Hole";
        }

        return grid;
    }

    static Vector3 CellPosition(int row, int col, float z)
    {
        // Cells are 80 units apart and centred on the origin. Column 0 gives x = -280 and column 7
        // gives 280; row 0 gives y = 280 and row 7 gives -280.
        return new Vector3((col - 4) * 80 + 40, (3 - row) * 80 + 40, z);
    }

    public void DestroyLevelAssets()
    {
        foreach (GameObject asset in levelAssets)
        {
            // A bomb may already have destroyed a ball.
            if (asset != null)
            {
                // Destroy takes effect at the end of the frame, so during a rebuild the old
                // objects still exist briefly.
                Destroy(asset);
            }
        }
        // From here the list tracks only the board built next.
        levelAssets.Clear();
    }
}
