/*
 * Drives the level editor and the main menu through typed commands, then checks level data,
 * sprites, transforms and printed output. The painting tests open the editor, pick a tool with a
 * tap below the board and then tap board spots. Each tool tap must therefore come before the spot
 * taps it applies to. Board assertions read the live level data. The other tests cover level
 * listing and sending, music volume, menu buttons, layout helpers and the prize wheel.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The level editor, opened through the menu's Editor Button, and the menu's own items.
/// </summary>
public class EditorAndMenuTests : GameTest
{
    /// <summary>
    /// Reads the grid of the level the controller holds now, indexed [row, column], so it reflects
    /// an edit as soon as a tap lands.
    /// </summary>
    static int[,] Data
    {
        get { return GameController.Instance.levelInfo.data; }
    }

    static string SpriteOf(string name)
    {
        return Find<tk2dSprite>(name).CurrentSpriteName;
    }

    static float Z(string name)
    {
        return GameObject.Find(name).transform.eulerAngles.z;
    }

    // Taps each point in turn: tools (below the board) and spots (cell (row, col) at
    // x = (col-4)*80+40, y = (3-row)*80+40).
    void Tap(params float[] xy)
    {
        // The arguments are x, y pairs; an odd count throws at xy[i + 1] on the last pass.
        // FormattableString.Invariant keeps a dot as the decimal separator whatever the culture.
        for (int i = 0; i < xy.Length; i += 2)
        {
            Run(FormattableString.Invariant($"down {xy[i]} {xy[i + 1]}"), "up");
        }
    }

    // Goal at (3,4), holes at (3,2) (3,3), a white ball at (3,1): Right x3 wins.
    void PaintLevel()
    {
        Run("click \"Editor Button\"");
        // The tool taps sit at y -410 and -470. Of the spot taps, (40, 40) is cell (3,4), (-120,
        // 40) and (-40, 40) are (3,2) and (3,3), and (-200, 40) is (3,1).
        Tap(0, -410, 40, 40, -120, -410, -120, 40, -40, 40, -120, -470, -200, 40);
    }

    [Fact]
    public void EditorPaintsSpotsWithToolsAndTheIdentifier()
    {
        PaintLevel();
        // Row 3 is read from column 0 to 5, which covers the four painted spots and one untouched
        // spot on each side.
        Assert.Equal(new[] { 110, 220, 210, 210, 310, 110 }, Enumerable.Range(0, 6).Select(c => Data[3, c]));
        Assert.Equal("Ball-White", SpriteOf("Level Spot 3-1/Level Ball"));
        // The ball tool also leaves a hole under the ball it places.
        Assert.Equal("Hole-Empty", SpriteOf("Level Spot 3-1/Grid"));
        Assert.Equal("Goal-Full", SpriteOf("Level Spot 3-4/Grid"));
        // Only the last tool picked, the white ball, keeps its marker.
        Assert.NotNull(GameObject.Find("Tool: WhiteBall/Marker"));
        Assert.Null(GameObject.Find("Tool: Hole/Marker"));

        // Three presses move the identifier from 0 to 3.
        Run("click \"Next Id\"", "click \"Next Id\"", "click \"Next Id\"");
        Assert.Equal("3", Text("Identifier"));
        Assert.Equal(270, Z("Identifier Arrow"), 3);
        // An arrow hole with id 3 points down; removing the hole clears the ball too.
        Tap(120, -410, -120, 40, -240, -410, -200, 40);
        // The tool at (120, -410) painted (3,2) with the current identifier, and the tool at
        // (-240, -410) then cleared (3,1).
        Assert.Equal(413, Data[3, 2]);
        Assert.Equal("Dash-Hole-Empty", SpriteOf("Level Spot 3-2/Grid"));
        Assert.Equal(270, Z("Level Spot 3-2/Grid/Arrow"), 3);
        // Clearing the hole at (3,1) also turns the ball sprite there back to "oval".
        Assert.Equal(113, Data[3, 1]);
        Assert.Equal("oval", SpriteOf("Level Spot 3-1/Level Ball"));

        // Five more presses, eight in all, bring the identifier back to 0. It therefore cycles
        // through eight values.
        for (int i = 0; i < 5; i++)
        {
            Run("click \"Next Id\"");
        }
        Assert.Equal("0", Text("Identifier"));
        Assert.Equal(0, Z("Identifier Arrow"), 3);
    }

    [Fact]
    public void EditorTriesThePaintedLevel()
    {
        PaintLevel();
        // Before Try the editor shows only spot sprites, so no playable ball object with the built
        // name exists yet.
        Assert.Null(GameObject.Find("Ball: White - Row: 3 Column: 1"));
        // No move made yet: Retry restarts at once.
        Run("click Try", "click Retry");
        Assert.False(Shown("Confirm Restart"));
        // Trying the level leaves the painted data unchanged.
        Assert.Equal(310, GameController.Instance.levelInfo.data[3, 4]);
        Assert.NotNull(GameObject.Find("Row: 3 Column: 4 - Goal"));
        // The blocker keeps the taps off the spots while the level plays.
        Tap(200, -200);
        // (200, -200) is cell (6,6). Its value is unchanged because the tap never reaches the
        // spot.
        Assert.Equal(110, Data[6, 6]);
        // Tapping (-200, 40) selects the ball at (3,1), and three Right presses take it to column
        // 4, whose x is (4 - 4) * 80 + 40 = 40. The ball keeps its built name after moving.
        Run("down -200 40", "up", "key RightArrow", "wait 0.5", "key RightArrow", "wait 0.5", "key RightArrow", "wait 1");
        Assert.Equal(40, GameObject.Find("Ball: White - Row: 3 Column: 1").transform.position.x);
        Assert.True(Shown("Cleared Popup"));
    }

    [Fact]
    public void EditorListsLoadsAndSendsLevels()
    {
        Run("click \"Editor Button\"");
        Transform list = GameObject.Find("List Content").transform;
        // The list holds one child per level, in World.Levels order.
        Assert.Equal(World.Levels.Select(l => l.name), list.Cast<Transform>().Select(t => t.name));
        Assert.Equal("2-World 1\nd5fe\nMoves", Text("d5fe"));

        Run("click d5fe");
        LevelInfo level = World.Levels[1];
        // Clicking an entry hands the controller the very LevelInfo object held in World.Levels.
        Assert.Same(level, GameController.Instance.levelInfo);
        Assert.Equal("Ball-White", SpriteOf("Level Spot 2-1/Level Ball"));
        Assert.Equal("Goal-Full", SpriteOf("Level Spot 2-4/Grid"));
        Assert.Equal("CURRENT LEVEL:\n" + level.message, Text("Current Level"));
        Assert.Contains(" OK ", level.message);
        Assert.NotNull(GameObject.Find("Ball: White - Row: 2 Column: 1"));

        // This call only empties the captured output, so the next Printed returns just what Send
        // wrote.
        Printed();
        Run("click Send");
        string text = LevelInfo.LevelToString(level.data);
        // The expected hash is the lowercase hex MD5 of the UTF-8 bytes of the level's canonical
        // text.
        string md5 = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        string printed = Printed();
        Assert.Contains("Screenshot: " + dataPath, printed);
        // The subject ends with the hash, and the body is the level text, three newlines and the
        // hash again. Regex.Escape is needed because the text holds braces and other pattern
        // characters.
        Assert.Matches("OpenURL: mailto:\\S+@\\S+\\?subject=[^\n]*" + md5 + "&body=" + Regex.Escape(text + "\n\n\n" + md5), printed);
    }

    [Fact]
    public void MusicFollowsTheSettingAndTheFocusAndStaysSingle()
    {
        AudioSource music = Find<AudioSource>("Music");
        // Full volume here is 0.3. Losing focus mutes it and regaining focus restores it.
        Assert.Equal(0.3f, music.volume);
        Run("focus false");
        Assert.Equal(0f, music.volume);
        Run("focus true");
        Assert.Equal(0.3f, music.volume);

        Run("click Play", "click \"Levels Back\"", "wait 0.1");
        Assert.Equal(Scenes.Menu, Application.loadedLevelName);
        // Going to the levels scene and back leaves exactly one Music object, the same one as
        // before.
        Assert.Same(music.gameObject, Host.SceneObjects().Single(go => go.name == "Music"));

        // With IntroMusicStatus saved as 2 before a restart, the music starts at 0 and regaining
        // focus does not raise it.
        PlayerPrefs.SetInt("IntroMusicStatus", 2);
        Restart();
        music = Find<AudioSource>("Music");
        Assert.Equal(0f, music.volume);
        Run("focus false");
        Run("focus true");
        Assert.Equal(0f, music.volume);
    }

    [Fact]
    public void MenuShowsTheVersionSharesAndSignsIn()
    {
        Assert.Equal("1.1.6", Text("Version"));
        Printed();
        Run("click Share");
        Assert.Contains("OpenURL: https://example.com/android", Printed());

        Transform signIn = GameObject.Find("Sign In").transform;
        Assert.Equal(-320, signIn.position.y);
        Run("click \"Sign In\"");
        // Signing in moves the button to y 9999. After leaving the menu and coming back, a new
        // button object is built and placed there too, so the state outlives the scene.
        Assert.Equal(9999, signIn.position.y);
        Run("click Play", "click \"Levels Back\"", "wait 0.1");
        Assert.NotSame(signIn, GameObject.Find("Sign In").transform);
        Assert.Equal(9999, GameObject.Find("Sign In").transform.position.y);
    }

    [Fact]
    public void LayoutHelpersAlignZoomAndPan()
    {
        Assert.Equal(440, GameObject.Find("Banner").transform.position.y);
        Transform note = GameObject.Find("Footer Note").transform;
        Assert.Equal(-450, note.position.y);
        // After 0.1 s the note goes under the footer, centred on it.
        note.position = new Vector3(100, note.position.y, 0);
        // At 0.05 s the note has not been reparented yet. By 0.11 s it is a child of Footer at x
        // 0.
        Run("wait 0.05");
        Assert.Null(note.parent);
        Run("wait 0.06");
        Assert.Equal("Footer", note.parent.name);
        Assert.Equal(new Vector3(0, -450, 0), note.position);

        // Follows the finger.
        Run("down 0 100", "move 60 100", "move 60 160", "up");
        Vector3 clouds = GameObject.Find("Clouds").transform.position;
        Assert.Equal(60, clouds.x, 3);
        Assert.Equal(160, clouds.y, 3);

        tk2dCamera camera = Camera.main.GetComponent<tk2dCamera>();
        camera.TargetResolution = new Vector2(768, 1024);
        // Awake is sent again so the camera recomputes its zoom for the new target resolution.
        camera.SendMessage("Awake");
        // Both cases match the smaller of width / 640 and height / 960. For 768 by 1024 that is
        // 1.2 against about 1.067, and for 1080 by 1920 it is 1.6875 against 2.
        Assert.Equal(1024f / 960, camera.ZoomFactor, 4);
        camera.TargetResolution = new Vector2(1080, 1920);
        camera.SendMessage("Awake");
        Assert.Equal(1080f / 640, camera.ZoomFactor, 4);
    }

    [Fact]
    public void PrizeWheelSpinsStopsAtAPrizeAndCelebratesOnce()
    {
        float before = Z("Prize Wheel");
        Run("wait 1");
        // While idle the wheel turns 150 degrees per second, and the modulo wraps the expected
        // angle into the 0 to 360 range.
        Assert.Equal((before + 150) % 360, Z("Prize Wheel"), 2);

        for (int spin = 0; spin < 2; spin++)
        {
            Printed();
            Run("click Spin", "wait 20");
            float target = WheelTurner.Instance.targetRotation;
            // The target should be two full turns plus a whole number of 45-degree segments; a
            // target of 855 gives prize 3.
            float prize = (target - 720) / 45;
            Assert.InRange(Math.Abs(prize - Math.Round(prize)) * 45, 0, 1);
            Assert.InRange(Math.Round(prize), 0, 7);
            // Adding 540, taking modulo 360 and subtracting 180 maps the angle difference into
            // -180 to 180. An angle of 359.8 against a target of 0 therefore counts as -0.2.
            Assert.InRange((Z("Prize Wheel") - target % 360 + 540) % 360 - 180, -0.5, 0.5);
            string printed = Printed();
            // Each spin prints its stop line, particles and sound exactly once. The second pass
            // shows that the first spin's celebration is not repeated.
            Assert.Single(Regex.Matches(printed, "The wheel stopped at"));
            Assert.Single(Regex.Matches(printed, "Particles: Celebration"));
            Assert.Single(Regex.Matches(printed, "Play: Celebration"));
        }
    }
}
