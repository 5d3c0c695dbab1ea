/*
 * BuildGameplay and BuildEditor are the other two builders handed to Host in Register. Each starts
 * with the camera and the screen manager, then calls MakePlayKit. MakePlayKit lays out the game
 * controller, the level builder with its cell and ball prefabs, the top bar, the destroyer and
 * undo buttons and the popups, and hands them to the controller and the other scripts. The
 * gameplay scene adds a background, the objective popup and four tutorials. The editor adds an 8
 * by 8 grid of spots, a tool palette, its buttons and a scrolling level list.
 */
using UnityEngine;

/// <summary>
/// The gameplay scene and the level editor, which plays its try-outs with the same pieces.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The eight sprite names each tutorial mask gets, one child sprite per name.
    /// </summary>
    static readonly string[] maskSides = { "Left", "Right", "Top", "Bottom", "RightTop", "RightBottom", "LeftTop", "LeftBottom" };

    static void BuildGameplay()
    {
        MakeCamera();
        MakeScreenManager();
        // At z 5 the background stays behind everything else in the scene.
        Sprite("Background", null, 0, 0, 5).gameObject.AddComponent<BackgroundChanger>();
        // The gameplay blocker gets no collider, unlike the editor's; MakePlayKit deactivates it
        // and returns the top bar.
        GameObject bar = MakePlayKit(Make("Blocker", null, 0, 0, 0.5f), true);
        // The bar sits at y 430, so the level number ends up at world y 350.
        Text("Level Number", bar, 0, -80).gameObject.AddComponent<LevelNumber>();

        GameObject objective = Popup("Objective Popup");
        ObjectivePopup popup = objective.AddComponent<ObjectivePopup>();
        popup.popUpIcon = Sprite("Objective Icon", objective, 0, 150);
        popup.movesDescription = Localized(Text("Moves Goal", objective, 0, 50, "Finish within the moves")).gameObject;
        // The moves and time descriptions share one position; both are handed to the popup.
        popup.timeDescription = Localized(Text("Time Goal", objective, 0, 50, "Finish within the time")).gameObject;
        popup.playButton = Button("Play", objective, 0, -150, objective, "Play");
        Button("Close", objective, 0, -250, objective, "Close");
        // The label is made after the button so it can be the button's child; the button itself
        // sends Play to the popup.
        Localized(Text("Play Label", popup.playButton.gameObject, 0, 0, "Play"));

        // Each tutorial's action button is named by the second argument.
        MakeTutorial<DestroyerTutorial>("Destroyer Tutorial", "Destroyer Next");
        MakeTutorial<MovesTutorial>("Moves Tutorial", "Moves Next");
        MakeTutorial<UndoTutorial>("Undo Tutorial", "Undo Next");
        MakeTutorial<TimeTutorial>("Time Tutorial", "Time Next");
    }

    static void BuildEditor()
    {
        MakeCamera();
        MakeScreenManager();
        // In front of the spots (z 1), behind the board's cells (z 0) and balls (z -1): during a
        // try, taps reach the board but don't paint.
        GameObject blocker = Make("Blocker", null, 0, 0, 0.5f);
        // 640 by 640 matches the 8 by 8 spots of 80 units, so the blocker covers the whole board.
        Box(blocker, 640, 640);
        MakePlayKit(blocker, false);

        GameObject editorObject = Make("Level Editor", null, 0, 0);
        LevelEditor editor = editorObject.AddComponent<LevelEditor>();
        editor.blocker = blocker;
        editor.idTextMesh = Text("Identifier", null, 260, -360, "0");
        editor.directionalHoleArrow = Sprite("Identifier Arrow", null, 300, -360).gameObject;
        // The four editor buttons send their messages to the Level Editor object.
        Button("Try", null, -260, -360, editorObject, "TryLevel");
        Button("Build", null, -180, -360, editorObject, "BuildLevel");
        Button("Next Id", null, 180, -360, editorObject, "IncrementIdentifier");
        Button("Send", null, 100, -360, editorObject, "SendLevel");

        GameObject spots = Make("Spots", null, 0, 0);
        for (int row = 0; row < 8; row++)
        {
            // Worked example: row 2, col 5 gives x = (5 - 4) * 80 + 40 = 120 and y = (3 - 2) * 80
            // + 40 = 120. Columns and rows span -280 to 280, with row 0 at the top.
            for (int col = 0; col < 8; col++)
            {
                // The name LevelSpot gives itself from its place.
                GameObject spot = Make("Level Spot " + row + "-" + col, spots, (col - 4) * 80 + 40, (3 - row) * 80 + 40, 1);
                spot.tag = "Spot";
                Box(spot, 80, 80);
                spot.AddComponent<LevelSpot>();
                // The ball sprite is 0.1 in front of the spot, the Grid sits at the spot's depth,
                // and its Arrow is 0.2 in front of the Grid.
                Sprite("Level Ball", spot, 0, 0, -0.1f);
                Sprite("Arrow", Sprite("Grid", spot, 0, 0).gameObject, 0, 0, -0.2f);
            }
        }

        // Below the board and the blocker: the balls' row, then the holes' row.
        SpotType[] tools = (SpotType[])System.Enum.GetValues(typeof(SpotType));
        for (int i = 0; i < tools.Length; i++)
        {
            // One tool per SpotType value, five to a row from x -240 in steps of 120; index 6
            // lands at x -120, y -410.
            GameObject tool = Make("Tool: " + tools[i], null, -240 + i % 5 * 120, i < 5 ? -470 : -410);
            tool.tag = "Tool";
            tool.AddComponent<tk2dSprite>();
            Box(tool, 56, 56);
            LevelTool levelTool = tool.AddComponent<LevelTool>();
            levelTool.tool = tools[i];
            levelTool.marker = Sprite("Marker", tool, 0, -30).gameObject;
            // Only the two arrow-hole tools get an arrow sprite.
            if (tools[i] == SpotType.ArrowHole || tools[i] == SpotType.RotateableArrowHole)
            {
                Sprite("Arrow", tool, 0, 0, -0.1f);
            }
        }

        GameObject list = Make("Level List", null, 0, 0);
        GoogleSpreadsheetDataFetcher fetcher = list.AddComponent<GoogleSpreadsheetDataFetcher>();
        // A drag that starts on the strip scrolls the entries.
        tk2dUIScrollableArea area = Make("List Scroll", list, 0, 370).AddComponent<tk2dUIScrollableArea>();
        // The collider gives the strip its 640 by 100 drag area.
        Box(area.gameObject, 640, 100);
        fetcher.parent = Make("List Content", area.gameObject, -260, 0);
        // The content object is both where the fetcher puts entries and what the area scrolls.
        area.contentContainer = fetcher.parent;
        fetcher.scrollableArea = area;
        fetcher.levelBack = Sprite("List Back", list, 0, 370, 0.5f).gameObject;
        fetcher.currentSelectedLevel = Text("Current Level", list, 0, 330);

        // A list entry, named after its level once instantiated.
        tk2dTextMesh item = Text("List Item", null, 0, 0);
        item.gameObject.AddComponent<tk2dUIItem>();
        item.gameObject.AddComponent<LevelListItem>().text = item;
        // The entry becomes the fetcher's prefab, and its own text mesh is the entry's label.
        fetcher.levelSelectionPrefab = Host.MakePrefab(item.gameObject);
    }

    /// <summary>
    /// What a level is played with: the controller, the board builder, the top bar, the counters
    /// and the popups the scripts open. `gameplay` adds the localized titles.
    /// </summary>
    static GameObject MakePlayKit(GameObject blocker, bool gameplay)
    {
        // The blocker starts inactive, and the controller is given it.
        blocker.SetActive(false);
        GameObject controllerObject = Make("Game Controller", null, 0, 0);
        Audio(controllerObject, "Ball 1");
        GameController controller = controllerObject.AddComponent<GameController>();
        controller.blocker = blocker;
        controller.goalFlash = ParticlePrefab("Goal Flash");
        controller.explosion = ParticlePrefab("Explosion");
        controller.goalFlashSound = Clip("Goal");
        controller.explosionSound = Clip("Explosion");
        controller.blackBallErrorSound = Clip("Error");
        controller.beepSound = Clip("Beep");
        // Nine movement clips, named Ball 1 to Ball 9.
        controller.ballMovementSound = new AudioClip[9];
        for (int i = 0; i < 9; i++)
        {
            controller.ballMovementSound[i] = Clip("Ball " + (i + 1));
        }

        LevelBuilder builder = Make("Level Builder", null, 0, 0).AddComponent<LevelBuilder>();
        // Cells use Grid or DirectionalGrid and balls use BallScript or a subclass; CellPrefab and
        // BallPrefab add the colliders and child sprites.
        builder.holePrefab = CellPrefab<Grid>("Hole");
        builder.goalPrefab = CellPrefab<Grid>("Goal");
        builder.arrowHolePrefab = CellPrefab<DirectionalGrid>("Arrow Hole");
        builder.rotateableArrowHolePrefab = CellPrefab<DirectionalGrid>("Rotateable Arrow Hole");
        builder.whiteBallPrefab = BallPrefab<BallScript>("White Ball");
        builder.blackBallPrefab = BallPrefab<BallScript>("Black Ball");
        builder.redBallPrefab = BallPrefab<RedBallScript>("Red Ball");
        builder.blueBallPrefab = BallPrefab<BlueBallScript>("Blue Ball");

        // z -2 puts the top bar in front of the balls at -1.
        GameObject bar = Make("Top Bar", null, 0, 430, -2);
        bar.tag = "TopBar";
        GameplayTopbar topbar = bar.AddComponent<GameplayTopbar>();
        // Both counters sit in the middle; a level showing both moves them 105 apart.
        topbar.timeContainer = Make("Time", bar, 0, 0);
        // Each counter row places its icon at x -50, the counter at 0 and the buy button at 50
        // within its container.
        Sprite("Icon - Time", topbar.timeContainer, -50, 0);
        controller.timeCounter = Text("Time Counter", topbar.timeContainer, 0, 0);
        Button("More Time", topbar.timeContainer, 50, 0).gameObject.AddComponent<BuyMoreTimeButton>();
        topbar.movesContainer = Make("Moves", bar, 0, 0);
        Sprite("Icon - Moves", topbar.movesContainer, -50, 0);
        controller.movesCounter = Text("Moves Counter", topbar.movesContainer, 0, 0);
        Button("More Moves", topbar.movesContainer, 50, 0).gameObject.AddComponent<BuyMoreMovesButton>();
        controller.gameType = Text("Level Type", bar, 0, -40);
        // Retry and Back send ConfirmRestart and ConfirmBack to the controller.
        topbar.retry = Button("Retry", bar, 260, 0, controllerObject, "ConfirmRestart").gameObject;
        topbar.back = Button("Back", bar, -260, 0, controllerObject, "ConfirmBack").gameObject;

        tk2dUIItem destroyer = Button("Destroyer Button", null, -240, -370);
        BlackBallDestroyer destroyerScript = destroyer.gameObject.AddComponent<BlackBallDestroyer>();
        // The destroyer and undo scripts each get their own button and a count text 40 units to
        // its right.
        destroyerScript.button = destroyer;
        destroyerScript.counter = Text("Destroyer Count", destroyer.gameObject, 40, 0);
        tk2dUIItem undo = Button("Undo Button", null, 240, -370);
        UndoManager undoScript = undo.gameObject.AddComponent<UndoManager>();
        undoScript.undoButton = undo;
        undoScript.counter = Text("Undo Count", undo.gameObject, 40, 0);

        tk2dTextMesh lives = Text("Lives", null, -200, 370);
        // Only livesText is filled here, unlike the counter in the levels scene.
        lives.gameObject.AddComponent<LivesCounter>().livesText = lives;
        MakeStars(200, 370);

        // Buttons adds Restart and Close first, then ClearedScript is attached to the same popup.
        GameObject cleared = Buttons(Popup("Cleared Popup"), "Restart", "Close");
        ClearedScript clearedScript = cleared.AddComponent<ClearedScript>();
        clearedScript.clearedOrFailed = Title("Cleared Title", cleared, "Level Cleared", gameplay);
        clearedScript.shade = Make("Shade", cleared, 0, 0, 1);
        clearedScript.others = Make("Others", cleared, 0, -200);
        clearedScript.scoreText = Text("Score", cleared, 0, 150, "0");
        GameObject[] goldBalls = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Gold balls sit at x -120, 0 and 120, each with its own particle system child.
            goldBalls[i] = Sprite("Gold Ball " + (i + 1), cleared, (i - 1) * 120, 40).gameObject;
            Make("Star Particles", goldBalls[i], 0, 0).AddComponent<ParticleSystem>();
        }
        clearedScript.goldBall1 = goldBalls[0];
        clearedScript.goldBall2 = goldBalls[1];
        clearedScript.goldBall3 = goldBalls[2];
        clearedScript.goldBall1Sound = Clip("Gold Ball 1");
        clearedScript.goldBall2Sound = Clip("Gold Ball 2");
        clearedScript.goldBall3Sound = Clip("Gold Ball 3");
        clearedScript.shimmer = Clip("Shimmer");

        // Each line makes a parked popup with its script and two buttons, and some get a title.
        Title("Failed Title", Buttons(Popup<FailedPopup>("Failed Popup"), "Retry", "Close"), "Level Failed", gameplay);
        Buttons(Popup<OutOfLives>("Out Of Lives"), "GiveMoreLives", "Close");
        Title("Out Of Moves Title", Buttons(Popup<OutOfMoves>("Out Of Moves"), "BuyMoves", "GiveUp"), "Out of Moves", gameplay);
        Title("Time Is Up Title", Buttons(Popup<TimeIsUp>("Time Is Up"), "BuyTime", "GiveUp"), "Time's Up", gameplay);
        Title("Buy Moves Title", Buttons(Popup<BuyMoreMovesPopup>("Buy Moves"), "Buy", "Close"), "Buy", gameplay);
        Buttons(Popup<BuyMoreTimePopup>("Buy Time"), "Buy", "Close");
        Buttons(Popup<BuyUndosPopup>("Buy Undos"), "Buy", "Close");
        Buttons(Popup<BuyDestroyers>("Buy Destroyers"), "Buy", "Close");
        MakeBuyMessage();
        // The confirm popups each carry a lives text at their center.
        Text("Exit Lives Counter", Buttons(Popup<ConfirmExitPopup>("Confirm Exit"), "Exit", "Close"), 0, 0);
        Text("Restart Lives Counter", Buttons(Popup<ConfirmRestartPopup>("Confirm Restart"), "Restart", "Close"), 0, 0);
        Title("Stars Title", MakeStarsPopup(), "Close", gameplay);
        return bar;
    }

    static tk2dTextMesh Title(string name, GameObject popup, string key, bool localized)
    {
        // Titles sit at y 250 in the popup; `key` is the shown text and, when localized is true,
        // also the lookup key.
        tk2dTextMesh title = Text(name, popup, 0, 250, key);
        if (localized)
        {
            Localized(title);
        }
        return title;
    }

    /// <summary>
    /// The mesh's text is a key of Resources/Languages/AR.txt.
    /// </summary>
    static tk2dTextMesh Localized(tk2dTextMesh mesh)
    {
        mesh.gameObject.AddComponent<LocalizedTk2dTextMesh>();
        return mesh;
    }

    static GameObject CellPrefab<T>(string name) where T : Grid
    {
        // Every cell prefab has an 80 by 80 collider and a sprite, matching the spot size.
        GameObject cell = Make(name, null, 0, 0);
        T grid = cell.AddComponent<T>();
        Box(cell, 80, 80);
        cell.AddComponent<tk2dSprite>();
        // A directional cell gets an arrow 0.1 in front of it. A name starting with "Rotateable"
        // also adds a ring at -0.05, between the cell and the arrow, and marks the cell
        // rotateable, while "Arrow Hole" gets only the arrow.
        DirectionalGrid directional = grid as DirectionalGrid;
        if (directional != null)
        {
            directional.arrow = Sprite("Arrow", cell, 0, 0, -0.1f).gameObject;
            if (name.StartsWith("Rotateable"))
            {
                directional.rotateableRing = Sprite("Ring", cell, 0, 0, -0.05f).gameObject;
                directional.rotateable = true;
            }
        }
        return Host.MakePrefab(cell);
    }

    static GameObject BallPrefab<T>(string name) where T : BallScript
    {
        // Balls at z -1 sit in front of cells at 0 and behind the top bar at -2.
        GameObject ball = Make(name, null, 0, 0, -1);
        ball.AddComponent<T>();
        Box(ball, 70, 70);
        ball.AddComponent<tk2dSprite>();
        // An exact type check, so only BlueBallScript balls get the Shape child.
        if (typeof(T) == typeof(BlueBallScript))
        {
            Sprite("Shape", ball, 0, 0, -0.1f);
        }
        return Host.MakePrefab(ball);
    }

    /// <summary>
    /// A tutorial overlay, active and parked; the player presses its action button `button`.
    /// </summary>
    static void MakeTutorial<T>(string name, string button) where T : BaseTutorial
    {
        // z -8 puts tutorials in front of the popups at -5 while staying in front of the camera.
        GameObject root = Make(name, null, Parked, 0, -8);
        T tutorial = root.AddComponent<T>();
        tutorial.tutorialMask = Make("Mask", root, 0, 0);
        foreach (string side in maskSides)
        {
            // All mask sprites start at the mask's center.
            Sprite(side, tutorial.tutorialMask, 0, 0);
        }
        tutorial.content = Make("Content", root, 0, 0, -1);
        tutorial.icon = Sprite("Icon", tutorial.content, 0, 80);
        tutorial.description = Text("Description", tutorial.content, 0, 0);
        // The action button is not passed to Wire, so `send` finds no button for it.
        tutorial.actionButton = Button(button, tutorial.content, 0, -80);
        tutorial.actionButtonText = Text(button + " Label", tutorial.actionButton.gameObject, 0, 0);
    }
}
