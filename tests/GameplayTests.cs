/*
 * Plays levels end to end through the commands GameTest provides, checking the board, ball
 * positions, counters, popups, scores and saved data. Most tests call PlayLevel first. They then
 * select a ball with a down and up at its cell and move it by drag or arrow key, waiting after
 * each move so the slide finishes before the next command. Point turns cells into the world
 * coordinates those commands take, and On reads back which cell a ball stands on. Restart inside a
 * test starts the program again on the same saved data, which is how saving is checked.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// A level played through the example's scenes and typed commands.
/// </summary>
public class GameplayTests : GameTest
{
    /// <summary>
    /// The world point of cell (row, col), as `down` takes it.
    /// </summary>
    internal static string Point(int row, int col)
    {
        // Worked examples: Point(3, 1) gives "-200 40", since (1 - 4) * 80 + 40 = -200 and (3 - 3)
        // * 80 + 40 = 40. Point(5, 4) gives "40 -120".
        return ((col - 4) * 80 + 40) + " " + ((3 - row) * 80 + 40);
    }

    internal static Grid Cell(string name)
    {
        return GameObject.Find(name).GetComponent<Grid>();
    }

    /// <summary>
    /// The name of the cell the ball (named as built, e.g. "White - Row: 3 Column: 2") stands on.
    /// </summary>
    internal static string On(string ball)
    {
        // The name used for the lookup keeps the starting cell even after the ball moves, while
        // the grid field gives the cell it stands on now.
        return GameObject.Find("Ball: " + ball).GetComponent<BallScript>().grid.name;
    }

    /// <summary>
    /// Level N (1-based) with a saved score of its own: no first-play tutorial.
    /// </summary>
    internal static void Known(int number)
    {
        GameDataManagement.SaveLevelData(World.Levels[number - 1].checksum, 1);
    }

    [Fact]
    public void LevelStartBuildsTheBoardShowsTheObjectiveAndPlayCostsALife()
    {
        // Saving scores of 15000 for levels 1 to 7 lets level 8 be picked from the list.
        for (int i = 0; i < 7; i++)
        {
            GameDataManagement.SaveLevelData(World.Levels[i].checksum, 15000);
        }
        StarsPopupOffer.offered = true;
        // Without Play being sent to the Objective Popup, the board is built but no life is spent,
        // so the popup still shows 5.
        Run("click Play", "click 8", "wait 0.1");
        Assert.True(Shown("Objective Popup"));
        Assert.Equal("Icon-Skull-Large", Find<tk2dSprite>("Objective Icon").CurrentSpriteName);
        Assert.Equal("Boss", Text("Level Type"));
        Assert.Equal("5", Text("Lives"));

        // The cells come back row by row and column by column, so indices 3 to 6 are (3,1), (3,2),
        // (3,3) and (4,3).
        Grid[] cells = Host.SceneObjects().Select(g => g.GetComponent<Grid>()).Where(g => g != null).ToArray();
        Assert.Equal(new[] { "Row: 1 Column: 5 - Hole", "Row: 1 Column: 6 - Rotateable Dash Hole", "Row: 2 Column: 6 - Goal",
            "Row: 3 Column: 1 - Hole", "Row: 3 Column: 2 - Hole", "Row: 3 Column: 3 - Dash Hole", "Row: 4 Column: 3 - Hole",
            "Row: 5 Column: 3 - Goal" }, cells.Select(c => c.name));
        foreach (Grid cell in cells)
        {
            string[] words = cell.name.Split(' ');
            int row = int.Parse(words[1]), col = int.Parse(words[3]);
            // The position check uses the same formula as Point.
            Assert.Equal(new Vector3((col - 4) * 80 + 40, (3 - row) * 80 + 40, 0), cell.transform.position);
            Assert.Equal(cell.name.EndsWith("Goal"), cell.goal);
        }
        // Neighbour links join adjacent cells: (3,2) is right of (3,1), (4,3) is below (3,3), and
        // (3,1) has nothing on its left.
        Assert.Same(cells[4], cells[3].right);
        Assert.Same(cells[6], cells[5].down);
        Assert.Null(cells[3].left);
        Assert.Equal(Direction.Down, ((DirectionalGrid)cells[5]).direction);
        Assert.Equal(Direction.Left, ((DirectionalGrid)cells[1]).direction);
        Assert.Equal("Rotateable Dash Hole", cells[1].tag);

        BallScript ball = Find<BallScript>("Ball: White - Row: 3 Column: 1");
        Assert.Equal("WhiteBall", ball.tag);
        // Balls sit at z -1, in front of the cells at z 0.
        Assert.Equal(new Vector3(-200, 40, -1), ball.transform.position);
        // The ball and its cell refer to each other.
        Assert.Same(cells[3], ball.grid);
        Assert.Same(ball, cells[3].ball);
        Assert.Same(cells[0], Find<BallScript>("Ball: White - Row: 1 Column: 5").grid);

        Run("send \"Objective Popup\" Play");
        Assert.False(Shown("Objective Popup"));
        // Pressing Play on the popup spends one life, taking 5 to 4.
        Assert.Equal(4, LivesCounter.lives);
    }

    [Fact]
    public void MovesByDragAndKeysAndABlockedMoveCountsNothing()
    {
        PlayLevel(1);
        string ball = "White - Row: 3 Column: 2";
        // The drag starts on the ball at (3,2) and moves 100 to the right, which slides the ball
        // one cell to (3,3).
        Run("down -120 40", "move -20 40", "up", "wait 0.5");
        Assert.Equal("Row: 3 Column: 3 - Hole", On(ball));
        Run("key RightArrow", "wait 0.5");
        Assert.Equal("Row: 3 Column: 4 - Hole", On(ball));
        // Each of the two moves used one of the level's moves, leaving 8.
        Assert.Equal(8, GameController.Instance.numberOfMoves);

        // Up from (3,4) there is no hole: a drag that way snaps back, as does the key.
        Run("down 40 40", "move 40 70", "move 40 110", "up", "wait 0.5", "key UpArrow", "wait 0.5");
        Assert.Equal("Row: 3 Column: 4 - Hole", On(ball));
        // The ball is back at its cell's point, (40, 40, -1), and neither the move count, the
        // counter nor the lives change.
        Assert.Equal(new Vector3(40, 40, -1), GameObject.Find("Ball: " + ball).transform.position);
        Assert.Equal(8, GameController.Instance.numberOfMoves);
        Assert.Equal("2", Text("Moves Counter"));
        Assert.Equal(4, LivesCounter.lives);
    }

    [Fact]
    public void RedTwinSlidesOppositeBlueTwinTheSameWay()
    {
        PlayLevel(6);
        // Selecting the red ball at (2,2) and pressing Right moves it to (2,3). Its twin at (5,5)
        // moves the other way, to (5,4), at x 40 and y -120.
        Run("down " + Point(2, 2), "up", "key RightArrow", "wait 1");
        Assert.Equal("Row: 2 Column: 3 - Hole", On("Red - Row: 2 Column: 2"));
        Assert.Equal("Row: 5 Column: 4 - Hole", On("Red - Row: 5 Column: 5"));
        Assert.Equal(new Vector3(40, -120, -1), GameObject.Find("Ball: Red - Row: 5 Column: 5").transform.position);

        // Restart is needed so that level 7 is opened from a fresh menu.
        Restart();
        PlayLevel(7);
        // The blue ball at (1,1) and its twin at (6,1) both move one column right.
        Run("down " + Point(1, 1), "up", "key RightArrow", "wait 1");
        Assert.Equal("Row: 1 Column: 2 - Hole", On("Blue - Row: 1 Column: 1"));
        Assert.Equal("Row: 6 Column: 2 - Hole", On("Blue - Row: 6 Column: 1"));
    }

    [Fact]
    public void ArrowHolesPushAndARotatedOneTurns()
    {
        PlayLevel(8);
        DirectionalGrid ring = Find<DirectionalGrid>("Row: 1 Column: 6 - Rotateable Dash Hole");
        // Tapping the rotatable hole at (1,6), which starts pointing Left, turns it Down, with its
        // arrow at 270 degrees.
        Run("down " + Point(1, 6), "up", "wait 0.6");
        Assert.Equal(Direction.Down, ring.direction);
        Assert.Equal(270, ring.arrow.transform.eulerAngles.z, 1);

        // The ball from (1,5) lands on (1,6), whose arrow now points down, and is pushed on to the
        // goal at (2,6).
        Run("down " + Point(1, 5), "up", "key RightArrow", "wait 1");
        Assert.Equal("Row: 2 Column: 6 - Goal", On("White - Row: 1 Column: 5"));
        // The ball from (3,1) goes to (3,2) and then onto the downward dash hole at (3,3), which
        // pushes it to (4,3) at (-40, -40).
        Run("down " + Point(3, 1), "up", "key RightArrow", "wait 0.5", "key RightArrow", "wait 1");
        Assert.Equal("Row: 4 Column: 3 - Hole", On("White - Row: 3 Column: 1"));
        Assert.Equal(new Vector3(-40, -40, -1), GameObject.Find("Ball: White - Row: 3 Column: 1").transform.position);
    }

    [Fact]
    public void WinningScoresGoldBallsStarsSavesAndGivesALifeBack()
    {
        string checksum = World.Levels[0].checksum;
        PlayLevel(1);
        // Three Right moves from (3,2) win the level. The long wait lets the clear sequence finish
        // before the popup is checked.
        Run("down -120 40", "up", "key RightArrow", "wait 0.5", "key RightArrow", "wait 0.5", "key RightArrow", "wait 4");
        Assert.True(Shown("Cleared Popup"));
        Assert.Contains("Particles: Goal Flash(Clone)", Printed());
        int score = GameController.Instance.finalScore;
        // 7 of 10 moves left: 20000 + 6000, and about 59 s of 60.
        Assert.InRange(score, 35500, 36000);
        Assert.Equal(score.ToString(), Text("Score"));
        // The third gold ball is shown at full scale.
        Assert.Equal(1, GameObject.Find("Gold Ball 3").transform.localScale.x);
        Assert.Equal(3, GameIAP.stars);
        Assert.Equal("3", Text("Stars"));
        // One life was spent on Play and winning gives it back, so the lives return to 5.
        Assert.Equal(5, LivesCounter.lives);

        // Saved: after a new start the score and stars stay, and winning again earns no stars.
        Restart();
        // The saved score outlives the restart.
        Assert.Equal(score, GameDataManagement.LoadLevelData(checksum));
        PlayLevel(1);
        Run("down -120 40", "up", "key RightArrow", "wait 0.5", "key RightArrow", "wait 0.5", "key RightArrow", "wait 4");
        Assert.True(Shown("Cleared Popup"));
        // Winning again leaves the stars at 3.
        Assert.Equal(3, GameIAP.stars);
    }

    [Fact]
    public void UndoPutsTheBallBackUsesOneAndWithNoneLeftOffersMore()
    {
        PlayLevel(1);
        Run("down -120 40", "up", "key RightArrow", "wait 0.5", "click \"Undo Button\"", "wait 0.5");
        Assert.Equal("Row: 3 Column: 2 - Hole", On("White - Row: 3 Column: 2"));
        Assert.Equal(new Vector3(-120, 40, -1), GameObject.Find("Ball: White - Row: 3 Column: 2").transform.position);
        // One undo was used, leaving 2, and the label follows.
        Assert.Equal(2, UndoManager.undoCounter);
        Assert.Equal("2", Text("Undo Count"));

        // Nothing left to undo: no undo is used.
        Run("click \"Undo Button\"");
        Assert.Equal(2, UndoManager.undoCounter);
        // Forcing the count to 0 makes the button open the buy popup instead of undoing.
        UndoManager.undoCounter = 0;
        Run("click \"Undo Button\"");
        Assert.True(Shown("Buy Undos"));
    }

    [Fact]
    public void RunningOutOfMovesAndBuyingMoves()
    {
        PlayLevel(2);
        Assert.True(Shown("Moves Tutorial"));
        // Three Next clicks close the tutorial before the ball at (2,1) is selected.
        Run("click \"Moves Next\"", "click \"Moves Next\"", "click \"Moves Next\"", "down " + Point(2, 1), "up");
        // Five moves use up all of level 2's moves; its counter shows 5 after a retry.
        foreach (string key in new[] { "Right", "Left", "Right", "Left", "Right" })
        {
            Run("key " + key + "Arrow", "wait 0.5");
        }
        Assert.True(Shown("Out Of Moves"));
        // Cancelling the buy brings the notice back, the game still paused.
        Run("send \"Out Of Moves\" BuyMoves", "send \"Buy Moves\" Close", "key LeftArrow", "wait 0.5");
        Assert.True(Shown("Out Of Moves"));
        Assert.Equal("0", Text("Moves Counter"));
        Run("send \"Out Of Moves\" BuyMoves");
        Assert.True(Shown("Buy Moves"));
        Run("send \"Buy Moves\" Buy");
        // With no stars, buying opens the stars popup instead.
        Assert.True(Shown("Stars Popup"));

        GameIAP.stars = 30;
        Run("send \"Stars Popup\" Close", "send \"Buy Moves\" Buy");
        Assert.False(Shown("Buy Moves"));
        // Buying moves costs 19 stars, taking 30 to 11, and sets the moves to 10.
        Assert.Equal(11, GameIAP.stars);
        Assert.Equal(10, GameController.Instance.numberOfMoves);
        // Cancelling a buy from the top bar just resumes.
        Run("click \"More Moves\"", "send \"Buy Moves\" Close", "key RightArrow", "wait 0.5");
        Assert.False(Shown("Out Of Moves"));
        // The earlier moves left the ball at (2,2), and the Right after resuming takes it to
        // (2,3).
        Assert.Equal("Row: 2 Column: 3 - Hole", On("White - Row: 2 Column: 1"));

        // Giving up fails the level; Retry plays it again from the start.
        GameController.Instance.numberOfMoves = 1;
        Run("key LeftArrow", "wait 0.5", "send \"Out Of Moves\" GiveUp");
        Assert.False(Shown("Out Of Moves"));
        Assert.True(Shown("Failed Popup"));
        Run("send \"Failed Popup\" Retry");
        Assert.False(Shown("Failed Popup"));
        // Retry restores the starting cell and the 5 moves.
        Assert.Equal("Row: 2 Column: 1 - Hole", On("White - Row: 2 Column: 1"));
        Assert.Equal("5", Text("Moves Counter"));
    }

    [Fact]
    public void RunningOutOfTimeAndBuyingTime()
    {
        PlayLevel(3);
        Assert.True(Shown("Time Tutorial"));
        // After the tutorial the clock runs. Time is up by 20.5 s but not at 19 s.
        Run("click \"Time Next\"", "click \"Time Next\"", "click \"Time Next\"", "wait 19");
        Assert.False(Shown("Time Is Up"));
        Run("wait 1.5");
        Assert.True(Shown("Time Is Up"));
        Assert.Equal("0", Text("Time Counter"));
        // A beep each second of the last ten.
        Assert.Equal(10, Regex.Matches(Printed(), "Play: Beep").Count);
        Run("send \"Time Is Up\" BuyTime");
        Assert.True(Shown("Buy Time"));
        GameIAP.stars = 30;
        Run("send \"Buy Time\" Buy");
        Assert.False(Shown("Buy Time"));
        // Buying time costs 19 stars and gives back about 20 seconds.
        Assert.Equal(11, GameIAP.stars);
        Assert.InRange(GameController.Instance.remainingTime, 19.5f, 20f);
        // The ball at (5,4) moves up to (4,4), which shows that play resumed.
        Run("down " + Point(5, 4), "up", "key UpArrow", "wait 0.5");
        Assert.Equal("Row: 4 Column: 4 - Hole", On("White - Row: 5 Column: 4"));

        // Giving up fails the level; Back leaves for the levels.
        Run("wait 20", "send \"Time Is Up\" GiveUp");
        Assert.True(Shown("Failed Popup"));
        Run("send \"Failed Popup\" Close");
        // Close on the failed popup leaves for the levels scene.
        Assert.Equal("02 Levels", Application.loadedLevelName);
    }

    [Fact]
    public void DestroyerRemovesABlackBallAndBuyingRestoresAFullSet()
    {
        // Known(5) skips the first-play tutorial so that taps reach the board.
        Known(5);
        PlayLevel(5);
        string black = "Ball: Black - Row: 4 Column: 2";
        // Without destruction mode the tap only shakes the ball.
        Run("down " + Point(4, 2), "up", "wait 0.5");
        Assert.NotNull(GameObject.Find(black));
        Run("click \"Destroyer Button\"");
        Assert.True(BlackBallDestroyer.blackBallDestructionMode);
        Run("down " + Point(4, 2), "up");
        Assert.Null(GameObject.Find(black));
        Assert.False(BlackBallDestroyer.blackBallDestructionMode);
        // The count drops to 2 and its label follows.
        Assert.Equal(2, BlackBallDestroyer.destroyer);
        Assert.Equal("2", Text("Destroyer Count"));

        BlackBallDestroyer.destroyer = 0;
        // With none left, the button opens the buy popup and does not enter destruction mode.
        Run("click \"Destroyer Button\"");
        Assert.False(BlackBallDestroyer.blackBallDestructionMode);
        Assert.True(Shown("Buy Destroyers"));
        GameIAP.stars = 60;
        Run("send \"Buy Destroyers\" Buy");
        Assert.False(Shown("Buy Destroyers"));
        // A full set costs 59 stars, taking 60 to 1, and sets the count to 3 rather than adding to
        // it.
        Assert.Equal(1, GameIAP.stars);
        Assert.Equal(3, BlackBallDestroyer.destroyer);
    }

    [Fact]
    public void RetryAsksOnceALifeIsSpentAndBackLeavesForTheLevels()
    {
        PlayLevel(1);
        // Retry after a move asks first, and the popup shows the 4 lives left after the one spent
        // on Play.
        Run("down -120 40", "up", "key RightArrow", "wait 0.5", "click Retry");
        Assert.True(Shown("Confirm Restart"));
        Assert.Equal("4", Text("Restart Lives Counter"));
        Run("send \"Confirm Restart\" Restart");
        // Confirming resets the ball to (3,2) and the moves to 10, and shows the objective again.
        Assert.Equal("Row: 3 Column: 2 - Hole", On("White - Row: 3 Column: 2"));
        Assert.Equal(10, GameController.Instance.numberOfMoves);
        Assert.True(Shown("Objective Popup"));
        Run("click \"Objective Popup/Play\"", "click Back");
        // Back during a level also asks first; Exit leaves for the levels scene.
        Assert.True(Shown("Confirm Exit"));
        Run("send \"Confirm Exit\" Exit");
        Assert.Equal("02 Levels", Application.loadedLevelName);
    }
}
