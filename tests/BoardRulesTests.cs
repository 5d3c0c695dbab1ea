/*
 * Checks the board rules by driving real levels. PlayLevel opens a level and Run feeds it scripted
 * input: pointer down and up at screen coordinates, arrow keys, clicks, sends and waits. The
 * asserts then read the links between balls and cells, the shown text and the printed output. Some
 * tests overwrite static fields of GameController, GameDataManagement or World to force cases such
 * as a zero moves limit or an 80-level list, and the values they set stay in those statics for the
 * rest of the test.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the played levels rest on, called on the objects of a level the example built.
/// </summary>
public class BoardRulesTests : GameTest
{
    [Fact]
    public void ScoreFromMovesAndTimeLeftClampsOverLimitsAndAZeroLimitIsCaught()
    {
        PlayLevel(1);
        // No moves limit by the last move: the score can't be worked out, yet the level is won.
        Run("down -120 40", "up", "key RightArrow", "wait 0.5", "key RightArrow", "wait 0.5");
        // The limit is zeroed between moves, so the earlier moves play normally and only the
        // winning move's scoring sees a zero limit.
        GameController.lastKnownMoves = 0;
        Run("key RightArrow", "wait 4");
        Assert.True(Shown("Cleared Popup"));
        Assert.Contains("Division by zero", Printed());
        Assert.Equal("0", Text("Score"));

        GameController game = GameController.Instance;
        // Writes both static limits and both instance counters before each call, so each case
        // below is independent of the one before it.
        Func<int, int, float, float, int> score = (movesLimit, moves, timeLimit, time) =>
        {
            GameController.lastKnownMoves = movesLimit;
            game.numberOfMoves = moves;
            GameController.lastKnownTime = timeLimit;
            game.remainingTime = time;
            return game.CalculateScore();
        };
        // 5 of 20 moves and 30 of 60 s left.
        Assert.Equal(27500, score(20, 6, 60, 30));
        // Over both limits: each share clamps at -10000, plus 10 a move and 10 a second over.
        Assert.Equal(1310, score(20, -30, 60, -100));
        // The over-limit bonus stops at 9999.
        Assert.Equal(19999, score(20, -2000, 60, 0));
        // No time limit (the clock counts up): no time share.
        Assert.Equal(22500, score(20, 6, 0, 7));
    }

    [Fact]
    public void AChainIsPushedOneCellUntilNoEmptyCellIsAhead()
    {
        GameplayTests.Known(4);
        PlayLevel(4);
        BallScript white = Find<BallScript>("Ball: White - Row: 3 Column: 1");
        BallScript black = Find<BallScript>("Ball: Black - Row: 3 Column: 2");
        BallScript top = Find<BallScript>("Ball: White - Row: 2 Column: 3");
        // Gaps left of and above (3,1) and above (2,3); (3,3) below (2,3) is empty.
        Assert.False(white.CanMove(Direction.Left));
        Assert.False(white.CanMove(Direction.Up));
        Assert.False(top.CanMove(Direction.Up));
        Assert.True(top.CanMove(Direction.Down));
        Assert.True(white.CanMove(Direction.Right));

        // Cells are 80 apart on x: column 1 is at -200, so column 3 is at -40 and column 5 at 120,
        // on row 3's y of 40.
        Run("down " + GameplayTests.Point(3, 1), "up", "key RightArrow", "wait 1");
        // Both directions of each link are checked: the ball's grid and the cell's ball.
        Assert.Equal("Row: 3 Column: 2 - Hole", white.grid.name);
        Assert.Equal("Row: 3 Column: 3 - Hole", black.grid.name);
        Assert.Same(white, white.grid.ball);
        Assert.Same(black, black.grid.ball);
        Assert.True(GameplayTests.Cell("Row: 3 Column: 1 - Hole").ball == null);
        Assert.Equal(new Vector3(-40, 40, -1), black.transform.position);

        // These two presses move the pair on to columns 4 and 5; with the black ball on the goal
        // there is no empty cell ahead, so white can no longer move right.
        Run("key RightArrow", "wait 0.5", "key RightArrow", "wait 1");
        Assert.Equal("Row: 3 Column: 5 - Goal", black.grid.name);
        Assert.Equal("Row: 3 Column: 4 - Hole", white.grid.name);
        Assert.False(white.CanMove(Direction.Right));
        int moves = GameController.Instance.numberOfMoves;
        Run("key RightArrow", "wait 0.5");
        // A push that is refused counts no move and leaves the black ball in place.
        Assert.Equal(moves, GameController.Instance.numberOfMoves);
        Assert.Equal(new Vector3(120, 40, -1), black.transform.position);
    }

    [Fact]
    public void UndoAfterAChainPushRelinksEveryBallAndCell()
    {
        GameplayTests.Known(4);
        PlayLevel(4);
        BallScript white = Find<BallScript>("Ball: White - Row: 3 Column: 1");
        BallScript black = Find<BallScript>("Ball: Black - Row: 3 Column: 2");
        Grid from = white.grid, middle = black.grid;
        Run("down " + GameplayTests.Point(3, 1), "up", "key RightArrow", "wait 1");
        Grid ahead = black.grid;
        Assert.NotSame(middle, ahead);

        // The black ball lands on the cell the white one leaves.
        Assert.True(GameController.Instance.UndoLastMove());
        // Undo restores each ball's cell, each cell's ball and both positions; the cell the black
        // ball had been pushed to is left empty.
        Run("wait 0.5");
        Assert.Same(from, white.grid);
        Assert.Same(white, from.ball);
        Assert.Same(middle, black.grid);
        Assert.Same(black, middle.ball);
        Assert.True(ahead.ball == null);
        Assert.Equal(new Vector3(-120, 40, -1), black.transform.position);
        Assert.Equal(new Vector3(-200, 40, -1), white.transform.position);
        // Only one move was made, so a second undo has nothing to take back.
        Assert.False(GameController.Instance.UndoLastMove());
    }

    [Fact]
    public void EditorShowsTheLimitsOfABossLevelAsOfANormalOne()
    {
        Run("click \"Editor Button\"", "down 300 370", "move 0 370", "up", "click b055");
        Assert.Equal("90", Text("Time Counter"));
        Assert.Equal("20", Text("Moves Counter"));
    }

    [Fact]
    public void LeftTutorialsAndAnOldSignInButtonGetNoMoreEvents()
    {
        // The same three steps leave a level and return to the level list; they are run after each
        // tutorial state below.
        string[] leave = { "click Back", "send \"Confirm Exit\" Exit", "click \"Levels Back\"" };
        PlayLevel(4);
        Run(leave);
        PlayLevel(1);
        Run("down -120 40", "up", "key RightArrow", "wait 0.5");
        Run(leave);
        PlayLevel(5);
        Run("click \"Destroyer Next\"", "click \"Destroyer Button\"");
        Run(leave);
        GameplayTests.Known(4);
        PlayLevel(4);
        Run("click \"Destroyer Button\"", "down -120 40", "up", "wait 1.1");
        Run(leave);
        Run("click \"Sign In\"");
        string printed = Printed();
        // The output must contain "Explosion" but no "Exception" or "inactive" line once every
        // left level and the Sign In click have run.
        Assert.Contains("Explosion", printed);
        Assert.DoesNotContain("Exception", printed);
        Assert.DoesNotContain("inactive", printed);
    }

    [Fact]
    public void ComingBackFromTheLastLevelStopsAtTheLastWorld()
    {
        // Pads the list by repeating the first level, so that 79, the last finished level, is the
        // last of 80.
        while (World.Levels.Count < 80)
        {
            World.Levels.Add(World.Levels[0]);
        }
        GameDataManagement.lastFinishedLevel = 79;
        Run("click Play", "wait 0.2");
        Assert.Equal(-1920, GameObject.Find("Tables").transform.position.x);
    }
}
