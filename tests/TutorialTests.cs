/*
 * UI tests for the tutorials. Each test opens a level through PlayLevel and moves through the
 * tutorial with its Next button or with real drags, keys and buttons. Positions are checked
 * through world x values: on these boards column 1 sits at x -200 and column 2 at -120, so one
 * step right is 80. Rows 2, 3 and 4 sit at y 120, 40 and -40. The Undo and Destroyer tests check
 * the "Cleared" PlayerPrefs flags. A flag set during one run keeps that tutorial hidden after
 * Restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The first-play tutorials of levels 2 to 5, stepped through with their buttons and real moves.
/// </summary>
public class TutorialTests : GameTest
{
    static string Reversed(string text)
    {
        // Labels hold Arabic text with its characters reversed, so expected strings are reversed
        // the same way before comparing.
        return new string(text.Reverse().ToArray());
    }

    static string Says(string tutorial)
    {
        return Text(tutorial + " Tutorial/Content/Description");
    }

    static float X(string name)
    {
        return GameObject.Find(name).transform.position.x;
    }

    [Fact]
    public void MovesTutorialPausesUntilClosed()
    {
        PlayLevel(2);
        Assert.True(Shown("Moves Tutorial"));
        // Paused: the ball can't be grabbed nor moved.
        Run("down -200 120", "up", "key RightArrow", "wait 0.5");
        // The ball stays in column 1 at x -200 while the tutorial is open.
        Assert.Equal(-200, X("Ball: White - Row: 2 Column: 1"));
        Run("click \"Moves Next\"");
        Assert.Equal(Reversed("هل ترى عدد الحركات المحدود لهذه المرحلة؟"), Says("Moves"));
        // Each Next moves the highlight mask: first over the top-bar moves counter, then over the
        // More Moves button.
        Assert.Equal(X("Top Bar/Moves"), X("Moves Tutorial/Mask"));
        Run("click \"Moves Next\"");
        Assert.Equal(Reversed("فهمت"), Text("Moves Next Label"));
        Assert.Equal(X("More Moves"), X("Moves Tutorial/Mask"));
        Run("click \"Moves Next\"");
        Assert.Null(GameObject.Find("Moves Tutorial"));
        Run("down -200 120", "up", "key RightArrow", "wait 0.5");
        // Once the tutorial closes, the same drag and key move the ball one column, from -200 to
        // -120, and the counter reads 4.
        Assert.Equal(-120, X("Ball: White - Row: 2 Column: 1"));
        Assert.Equal("4", Text("Moves Counter"));
    }

    [Fact]
    public void TimeTutorialHoldsTheClockUntilClosed()
    {
        PlayLevel(3);
        Assert.True(Shown("Time Tutorial"));
        Assert.Equal("Symbol-Clock", Find<tk2dSprite>("Time Tutorial/Content/Icon").CurrentSpriteName);
        Run("wait 3");
        // The clock stays at 20 while the tutorial is open, including the extra second waited
        // before closing it.
        Assert.Equal("20", Text("Time Counter"));
        Run("click \"Time Next\"");
        Assert.Equal(Reversed("هل ترى الوقت المحدود لهذه المرحلة؟"), Says("Time"));
        Assert.Equal(X("Top Bar/Time"), X("Time Tutorial/Mask"));
        Run("click \"Time Next\"");
        Assert.Equal(X("More Time"), X("Time Tutorial/Mask"));
        Run("wait 1", "click \"Time Next\"");
        Assert.Null(GameObject.Find("Time Tutorial"));
        Assert.Equal("20", Text("Time Counter"));
        Run("wait 3");
        // After closing, three seconds take the clock from 20 to 17.
        Assert.Equal("17", Text("Time Counter"));
    }

    [Fact]
    public void UndoTutorialFollowsTheMovesAndTheRealUndoOnce()
    {
        PlayLevel(4);
        Assert.True(Shown("Undo Tutorial"));
        // This tutorial has no Next button at first. It advances only on real moves.
        Assert.Null(GameObject.Find("Undo Next"));
        Run("down -200 40", "up", "wait 0.5", "key RightArrow", "wait 0.5");
        Assert.Equal(Reversed("حركها مرة أخرى."), Says("Undo"));
        Run("key RightArrow", "wait 0.5");
        // The second move makes the mistake the tutorial is waiting for, and the level then
        // pauses.
        Assert.Equal(Reversed("عفوا، لقد أغلقت الحفرة الذهبية."), Says("Undo"));
        // Paused after the mistake: a key does nothing.
        Run("key RightArrow", "wait 0.5");
        Assert.Equal(-40, X("Ball: White - Row: 3 Column: 1"));
        Run("click \"Undo Next\"");
        Assert.Null(GameObject.Find("Undo Next"));
        // The mask moves to x 240, over the undo button. The flag stays 0 until the real undo is
        // pressed.
        Assert.Equal(240, X("Undo Tutorial/Mask"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cleared Undo"));
        Run("click \"Undo Button\"", "wait 0.5");
        Assert.Equal(Reversed("رائع!"), Says("Undo"));
        // The undo returns the ball from -40 to -120, and only then is the flag set to 1.
        Assert.Equal(-120, X("Ball: White - Row: 3 Column: 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Cleared Undo"));
        Run("click \"Undo Next\"");
        Assert.Null(GameObject.Find("Undo Tutorial"));
        Run("key RightArrow", "wait 0.5");
        // After the tutorial closes, moves work again.
        Assert.Equal(-40, X("Ball: White - Row: 3 Column: 1"));

        Restart();
        PlayLevel(4);
        Assert.False(Shown("Undo Tutorial"));
    }

    [Fact]
    public void DestroyerTutorialFollowsTheRealDestroyerOnce()
    {
        PlayLevel(5);
        Assert.True(Shown("Destroyer Tutorial"));
        Assert.Equal(Reversed("افتح طريقك باستخدام المدمر!"), Says("Destroyer"));
        Run("click \"Destroyer Next\"");
        Assert.Null(GameObject.Find("Destroyer Next"));
        // The mask moves over the destroyer button at x -240, then to -120 once the destroyer is
        // armed.
        Assert.Equal(-240, X("Destroyer Tutorial/Mask"));
        Run("click \"Destroyer Button\"", "wait 0.7");
        Assert.Equal(Reversed("الآن انقر على الكرة السوداء!"), Says("Destroyer"));
        Assert.Equal(-120, X("Destroyer Tutorial/Mask"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cleared Destroyer"));
        // The pointer lands at (-120, -40), which is the black ball at row 4, column 2.
        Run("down -120 -40", "up", "wait 1.1");
        Assert.Null(GameObject.Find("Ball: Black - Row: 4 Column: 2"));
        // Using the destroyer leaves 2 in the counter and sets the cleared flag.
        Assert.Equal("2", Text("Destroyer Count"));
        Assert.Equal(Reversed("رائع!"), Says("Destroyer"));
        Assert.Equal(1, PlayerPrefs.GetInt("Cleared Destroyer"));
        Run("click \"Destroyer Next\"");
        Assert.Null(GameObject.Find("Destroyer Tutorial"));

        Restart();
        PlayLevel(5);
        Assert.False(Shown("Destroyer Tutorial"));
    }

    [Fact]
    public void EveryScreenIsInArabicFromTheMenuOn()
    {
        Assert.Equal(Reversed("العب"), Text("Play Label"));
        PlayLevel(2);
        tk2dTextMesh title = Find<tk2dTextMesh>("Cleared Title");
        Assert.Equal(Reversed("اكتملت المرحلة"), title.text);
        // Arabic labels use the TunisiaSmalldata font.
        Assert.Equal("TunisiaSmalldata", title.font.name);
        Assert.Equal(Reversed("العب"), Text("Objective Popup/Play/Play Label"));
        Assert.Equal(Reversed("عليك إنهاء هذه المرحلة بعدد الحركات المتاح."), Says("Moves"));
        Assert.Equal("TunisiaSmalldata", Find<tk2dTextMesh>("Moves Tutorial/Content/Description").font.name);
        string printed = Printed();
        // The notification is scheduled with the reversed Arabic title, and the raw "Notification
        // Title" key never shows up in the output.
        Assert.Contains("Notification scheduled: 2 " + Reversed("اشتقنا إليك!") + " in 1 days", printed);
        Assert.DoesNotContain("Notification Title", printed);
    }
}
