/*
 * Tests for the level-select screen, driven through the shared GameTest helpers. Each test seeds
 * saved scores or lives with GameDataManagement, enters the screen with "click Play" and then
 * checks which tile children are active. The lock tests read the lock state of every tile. The
 * paging tests read the x position of the "Tables" row. The shop test depends on the starting star
 * balance and on the value set in GameIAP.stars after Restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : GameTest
{
    static void Score(int score, params int[] levels)
    {
        foreach (int level in levels)
        {
            // Level numbers are 1-based, so level 1 saves under the checksum of World.Levels[0].
            GameDataManagement.SaveLevelData(World.Levels[level - 1].checksum, score);
        }
    }

    static bool On(string path)
    {
        // GameObject.Find returns only active objects, so this reports whether the object is
        // shown, not whether it exists.
        return GameObject.Find(path) != null;
    }

    static int[] OpenTiles()
    {
        // Returns the 1-based numbers of the tiles whose lock container is not active.
        return Enumerable.Range(1, World.Levels.Count).Where(i => !On("Tables/" + i + "/Container - Level/Container - Lock")).ToArray();
    }

    [Fact]
    public void TilesShowNumberTypeAndStarsAndOpenOnlyWhenAllowed()
    {
        // At 25000, level 1 shows all three stars. At 5000, level 2 shows only one.
        Score(25000, 1);
        Score(5000, 2);
        GameDataManagement.SaveLives(0);
        Run("click Play");

        Assert.Equal("1", Text("Tables/1/Number"));
        Assert.False(On("Tables/1/Icons"));
        Assert.True(On("Tables/1/Star Row/Star 3"));
        Assert.True(On("Tables/2/Icons/Hand") && On("Tables/2/Star Row/Star 1"));
        Assert.False(On("Tables/2/Star Row/Star 2"));
        Assert.True(On("Tables/3/Icons/Clock") && On("Tables/3/Number"));
        Assert.False(On("Tables/3/Star Row/Star 1"));
        Assert.False(On("Tables/4/Number") || On("Tables/4/Icons"));

        // Tile 4 is locked and is printed as "level 3", so the log uses a zero-based index.
        Run("click 4");
        Assert.Contains("Locked level 3", Printed());
        Assert.False(Shown("Out Of Lives"));
        Run("click 1");
        Assert.True(Shown("Out Of Lives"));
        // With zero lives, the out-of-lives popup opens and the scene stays on the level select.
        Assert.Equal(Scenes.Levels, Application.loadedLevelName);

        GameDataManagement.SaveLives(5);
        Run("click 3", "wait 0.1");
        Assert.Equal(Scenes.Gameplay, Application.loadedLevelName);
        Assert.Equal("bf52", GameController.Instance.levelInfo.name);
    }

    [Fact]
    public void LocksOpenUpToTheFirstUnscoredLevelOnEveryVisit()
    {
        Score(100, 1, 3);
        Run("click Play");
        // Level 3 has a score but stays locked. Locks open only up to level 2, the first level
        // without a score.
        Assert.Equal(new[] { 1, 2 }, OpenTiles());

        Run("click \"Levels Back\"");
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
        Score(100, 2);
        Run("click Play");
        // After level 2 is scored and the screen is entered again, the locks are recomputed and
        // now open through level 4.
        Assert.Equal(new[] { 1, 2, 3, 4 }, OpenTiles());
    }

    [Fact]
    public void ArrowsAndLongDragsPageBetweenWorlds()
    {
        Run("click Play", "key RightArrow");
        // Each page is 640 wide. A drag follows the pointer, so 200 units pulls the row to -840.
        // Releasing a long drag snaps it to the next page.
        Assert.Equal(-640, X());
        Run("down 200 0", "move 0 0");
        Assert.Equal(-840, X());
        Run("up");
        Assert.Equal(-1280, X());
        Run("key RightArrow", "key RightArrow");
        // Two right presses from -1280 reach only -1920, so that is the last page and further
        // presses are ignored.
        Assert.Equal(-1920, X());
        Run("down 0 0", "move 40 0", "up");
        // A 40-unit drag is too short, so the row snaps back to its page.
        Assert.Equal(-1920, X());
        Run("down 0 0", "move 200 0", "up", "key LeftArrow", "key LeftArrow");
        Assert.Equal(0, X());
        Assert.Equal(1, LevelsScript.currentStageHighlight);
        Run("key LeftArrow", "down 0 0", "move 200 0", "up");
        // At the first page, a left key or a rightward drag leaves the row at 0.
        Assert.Equal(0, X());
    }

    static float X()
    {
        return GameObject.Find("Tables").transform.position.x;
    }

    [Fact]
    public void ShopShowsStorePricesAndIsOfferedOnceToAPlayerWhoCannotPay()
    {
        Run("click Play", "click 1", "wait 0.1");
        // In this run, clicking level 1 opens the star shop instead of starting the level.
        Assert.True(Shown("Stars Popup"));
        Assert.Equal(new[] { "$0.99", "$2.99", "$4.99" }, new[] { "Small", "Medium", "Large" }.Select(s => Text(s + " Price")));

        Run("click \"Medium Price\"");
        Assert.True(Shown("Buy Message"));
        // The label holds the Arabic text with its characters in reverse order.
        Assert.Equal(new string("لم تكتمل عملية الشراء.".Reverse().ToArray()), Text("Buy Message/Message"));
        Run("send \"Buy Message\" Close");
        Assert.False(Shown("Buy Message"));
        Assert.True(Shown("Stars Popup"));
        Run("click \"Stars Close\"");
        Assert.False(Shown("Stars Popup"));

        Run("scene \"Semi Gameplay\"", "wait 0.1");
        Assert.True(Shown("Objective Popup"));
        // The shop was already offered once, so entering the gameplay scene directly shows only
        // the objective.
        Assert.False(Shown("Stars Popup"));

        Restart();
        // With 19 stars set after Restart, level 1 goes straight to its objective.
        GameIAP.stars = 19;
        Run("click Play", "click 1", "wait 0.1");
        Assert.True(Shown("Objective Popup"));
        Assert.False(Shown("Stars Popup"));
    }
}
