/*
 * Register hands Host one builder per scene name, and each builder creates its scene from scratch.
 * It uses the small factories here (Make, Text, Sprite, Button, Box, Audio and the popup helpers),
 * attaches the game scripts and fills in their fields. Buttons made through Wire are hooked to
 * call Send on click and recorded in `wired`. Senders reads that list, so Commands can check that
 * a message it delivers is one a button of the scene would send. Register must run before any of
 * these scene names is loaded, as Program does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built in code: each builder makes only the objects the scripts look up or a command
/// reaches. Sprites are blank; popups wait off screen at x = 5000 until they are shown.
/// </summary>
public static partial class Scenes
{
    public const string Menu = "01 Menu";
    public const string Levels = "02 Levels";
    public const string Gameplay = "Semi Gameplay";
    public const string Editor = "07 Level Editor";
    public const float Parked = 5000;

    /// <summary>
    /// Parallel to prices: the product at index i costs prices[i]. BuildMenu copies the pairs into
    /// AppStore.catalogue, and MakeStarsPopup makes one price row per id.
    /// </summary>
    static readonly string[] productIds = { "stars.small", "stars.medium", "stars.large" };
    static readonly string[] prices = { "$0.99", "$2.99", "$4.99" };
    // Each button of the scenes with what it sends: `send` delivers these alone.
    static readonly List<Tuple<tk2dUIItem, GameObject, string, object>> wired = new List<Tuple<tk2dUIItem, GameObject, string, object>>();

    public static void Register()
    {
        Host.RegisterScene(Menu, BuildMenu);
        Host.RegisterScene(Levels, BuildLevels);
        Host.RegisterScene(Gameplay, BuildGameplay);
        Host.RegisterScene(Editor, BuildEditor);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent; with no
    /// parent they are world coordinates.
    /// </summary>
    public static GameObject Make(string name, GameObject parent, float x, float y, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static tk2dTextMesh Text(string name, GameObject parent, float x, float y, string text = "")
    {
        tk2dTextMesh mesh = Make(name, parent, x, y).AddComponent<tk2dTextMesh>();
        // LocalizedTk2dTextMesh reads the font's name, so every mesh has one.
        mesh.font = new tk2dFontData { name = "RockoSmalldata" };
        mesh.text = text;
        return mesh;
    }

    public static tk2dSprite Sprite(string name, GameObject parent, float x, float y, float z = 0)
    {
        return Make(name, parent, x, y, z).AddComponent<tk2dSprite>();
    }

    /// <summary>
    /// A plain button, a sprite and a tk2dUIItem with no click wiring, so `send` cannot reach it
    /// unless it is later passed to Wire.
    /// </summary>
    public static tk2dUIItem Button(string name, GameObject parent, float x, float y)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<tk2dSprite>();
        return go.AddComponent<tk2dUIItem>();
    }

    /// <summary>
    /// A button whose click sends a message, as tk2d's inspector wiring does.
    /// </summary>
    public static tk2dUIItem Button(string name, GameObject parent, float x, float y, GameObject target, string method, object arg = null)
    {
        return Wire(Button(name, parent, x, y), target, method, arg);
    }

    public static tk2dUIItem Wire(tk2dUIItem item, GameObject target, string method, object arg = null)
    {
        // Drops entries whose button or target now compares equal to null, as a destroyed Unity
        // object does, so buttons from scenes that are gone stop being reported.
        wired.RemoveAll(w => w.Item1 == null || w.Item2 == null);
        wired.Add(Tuple.Create(item, target, method, arg));
        // The closure keeps target, method and arg, so a click sends exactly what was recorded in
        // `wired`.
        item.OnClick += () => Send(target, method, arg);
        return item;
    }

    /// <summary>
    /// The message a button sends: with its argument, if it has one.
    /// </summary>
    public static void Send(GameObject target, string method, object arg)
    {
        // A null arg sends without an argument, matching buttons wired without one, such as the
        // popups' Close.
        if (arg == null)
        {
            target.SendMessage(method);
        }
        else
        {
            target.SendMessage(method, arg);
        }
    }

    /// <summary>
    /// The buttons of the loaded scenes that send that message to `target`.
    /// </summary>
    public static List<GameObject> Senders(GameObject target, string method, object arg)
    {
        // Equals(object, object) compares the boxed values: int 3 matches int 3 but not float 3 or
        // the string "3". The method name must match exactly, and destroyed buttons are skipped.
        return wired.FindAll(w => w.Item1 != null && w.Item2 == target && w.Item3 == method && Equals(w.Item4, arg)).ConvertAll(w => w.Item1.gameObject);
    }

    public static BoxCollider Box(GameObject go, float width, float height)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Depth is 1 on z; width and height are in the object's local units.
        box.size = new Vector3(width, height, 1);
        return box;
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    public static AudioSource Audio(GameObject go, string clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Clip(clip);
        return source;
    }

    public static ParticleSystem ParticlePrefab(string name)
    {
        GameObject go = Make(name, null, 0, 0);
        go.AddComponent<ParticleSystem>();
        // The caller gets the prefab made from the object, reached through its ParticleSystem.
        return Host.MakePrefab(go).GetComponent<ParticleSystem>();
    }

    static GameObject Popup(string name)
    {
        // Parked at x = Parked and z -5, in front of content at z 0 and behind the camera at z
        // -10.
        return Make(name, null, Parked, 0, -5);
    }

    static GameObject Popup<T>(string name) where T : MonoBehaviour
    {
        GameObject popup = Popup(name);
        popup.AddComponent<T>();
        return popup;
    }

    /// <summary>
    /// The popup's buttons, each named after the message it sends to the popup.
    /// </summary>
    static GameObject Buttons(GameObject popup, params string[] methods)
    {
        for (int i = 0; i < methods.Length; i++)
        {
            // Buttons are spaced 200 apart around x 0 at y -250: two methods give x -100 and 100,
            // three give -200, 0 and 200. Each is named after its method and sends it to the popup
            // itself.
            Button(methods[i], popup, (i - (methods.Length - 1) / 2f) * 200, -250, popup, methods[i]);
        }
        return popup;
    }

    static GameObject Inactive(GameObject go)
    {
        // Returns the same object, so a creation call can be deactivated inline.
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Every scene has the tk2d camera as its main camera, and the screen manager.
    /// </summary>
    static GameObject MakeCamera()
    {
        GameObject go = Make("Main Camera", null, 0, 0, -10);
        // Tagged MainCamera so that Camera.main, which Commands uses for taps and screen checks,
        // finds it.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        go.AddComponent<tk2dCamera>();
        return go;
    }

    static GameObject MakeScreenManager()
    {
        GameObject go = Make("Screen Manager", null, 0, 0);
        go.AddComponent<ScreenManager>();
        return go;
    }

    static void BuildMenu()
    {
        // The fixer reads tk2dCamera.Instance in its Awake, so it comes after the camera.
        MakeCamera().AddComponent<CameraAspectRatioFixer>();
        GameObject screens = MakeScreenManager();

        Make("World", null, 0, 0).AddComponent<World>();
        GameObject music = Make("Music", null, 0, 0);
        Audio(music, "Menu Music");
        music.AddComponent<BackgroundMusic>();

        // The catalogue is filled before the Store object exists.
        for (int i = 0; i < productIds.Length; i++)
        {
            AppStore.catalogue[productIds[i]] = prices[i];
        }
        // The store gets its own copy of the ids, so changes to its array leave productIds intact.
        Make("Store", null, 0, 0).AddComponent<GameIAP>().productIds = (string[])productIds.Clone();

        Sprite("Logo", null, 0, 320).gameObject.AddComponent<MullLogoAnimation>();
        Make("Ads", null, 0, 0).AddComponent<VungleAds>();
        Text("Title", null, 0, 220, "Slide the balls").gameObject.AddComponent<Tk2dArabicFix>();
        Text("Subtitle", null, 0, 180, "Fill every goal").gameObject.AddComponent<FixArabicText2dToolkit>();
        Text("Version", null, 260, -450).gameObject.AddComponent<VersionChecker>();

        // Sends LoadScene with the Levels scene name to the screen manager, so `send "Screen
        // Manager" LoadScene "02 Levels"` matches it.
        tk2dUIItem play = Button("Play", null, 0, 40, screens, "LoadScene", Levels);
        Localized(Text("Play Label", play.gameObject, 0, 0, "Play"));

        ShareButton share = Button("Share", null, -200, -320).gameObject.AddComponent<ShareButton>();
        share.androidUrl = "https://example.com/android";
        share.iosUrl = "https://example.com/ios";

        Make("Game Services", null, 0, 0).AddComponent<GooglePlayGameServicesAndGameCenterStuff>();
        tk2dUIItem signIn = Button("Sign In", null, 0, -320);
        signIn.gameObject.AddComponent<GooglePlaySignIn>();
        // Sends SignIn to the button's own object, which carries the script added just above.
        Wire(signIn, signIn.gameObject, "SignIn");

        tk2dUIItem editor = Button("Editor Button", null, 200, -320);
        editor.gameObject.AddComponent<LoadEditor>();
        // Same pattern as the sign-in button: the message goes to the button's own object and its
        // script.
        Wire(editor, editor.gameObject, "LevelEditor");

        Sprite("Prize Wheel", null, 0, -140).gameObject.AddComponent<WheelTurner>();
        GameObject spin = Button("Spin", null, 0, -230).gameObject;
        Roulette roulette = spin.AddComponent<Roulette>();
        roulette.celebration = Make("Celebration", spin, 0, 90).AddComponent<ParticleSystem>();
        roulette.celebrationSound = Clip("Celebration");
        // Hooked directly instead of through Wire, so `send` finds no button for Spin.
        spin.GetComponent<tk2dUIItem>().OnClick += roulette.Spin;

        AlignObject banner = Sprite("Banner", null, 0, 400).gameObject.AddComponent<AlignObject>();
        banner.alignSide = AlignSide.Up;
        banner.paddingY = -40;
        GameObject footer = Make("Footer", null, 0, -400);
        AlignObject note = Localized(Text("Footer Note", null, 0, -380, "Made with care")).gameObject.AddComponent<AlignObject>();
        note.alignSide = AlignSide.Down;
        note.paddingY = 30;
        // parentToBe hands the footer object to the aligner; the note itself is created without a
        // parent.
        note.parentToBe = footer;

        // z 1 puts the clouds behind the menu's objects at z 0.
        Sprite("Clouds", null, 0, 100, 1).gameObject.AddComponent<DragScript>();
    }

    static void BuildLevels()
    {
        MakeCamera();
        MakeScreenManager();

        // The script moves its own object and drags `tables`: the tiles' parent is both.
        GameObject tables = Make("Tables", null, 0, 0);
        tables.AddComponent<LevelsScript>().tables = tables;
        // One tile per entry of World.Levels, indexed from zero.
        for (int i = 0; i < World.Levels.Count; i++)
        {
            MakeLevelBox(tables, i);
        }
        // The back button sends Back to Tables, where LevelsScript sits.
        Button("Levels Back", null, -260, 440, tables, "Back");
        // After the tiles: they list themselves in Awake, the locker reads the list in Start.
        Make("Level Locker", null, 0, 0).AddComponent<LevelLocker>();

        tk2dTextMesh lives = Text("Lives", null, -200, 440);
        LivesCounter counter = lives.gameObject.AddComponent<LivesCounter>();
        counter.livesText = lives;
        counter.livesTime = Text("Lives Time", lives.gameObject, 80, 0);
        counter.livesFull = Localized(Text("Lives Full", lives.gameObject, 80, 0, "Full"));
        // The lives text is itself the button that opens the out-of-lives popup; it is hooked
        // without Wire, so `send` cannot reach it.
        lives.gameObject.AddComponent<tk2dUIItem>().OnClick += counter.LevelScreenOutOfLivesPopup;
        Text("Next Life", null, -200, 400).gameObject.AddComponent<SetLivesTimer>();

        MakeStars(200, 440);
        // The out-of-lives popup is parked and gets GiveMoreLives and Close buttons.
        Buttons(Popup<OutOfLives>("Out Of Lives"), "GiveMoreLives", "Close");
        MakeStarsPopup();
        MakeBuyMessage();
    }

    /// <summary>
    /// Tile of level `index`, named by its 1-based number; 20 a page (a world) in rows of four.
    /// </summary>
    static void MakeLevelBox(GameObject tables, int index)
    {
        // Worked example: index 25 is place 5 of page 1, so x = 640 + (1 - 1.5) * 140 = 570, y =
        // 280 - 130 = 150, and the tile is named "26". Columns sit at page * 640 plus -210, -70,
        // 70 or 210, and rows at y 280, 150, 20, -110 and -240.
        int place = index % 20;
        float x = index / 20 * 640 + (place % 4 - 1.5f) * 140;
        GameObject box = Make((index + 1).ToString(), tables, x, 280 - place / 4 * 130);
        box.AddComponent<tk2dUIItem>();
        Audio(box, "Locked");
        LevelBoxScript script = box.AddComponent<LevelBoxScript>();
        script.shimmerSound = Clip("Shimmer");

        // The container sits 0.1 behind the tile, and its lock starts hidden.
        GameObject container = Make("Container - Level", box, 0, 0, 0.1f);
        container.AddComponent<tk2dSlicedSprite>();
        Inactive(Sprite("Container - Lock", container, 0, 0).gameObject);

        script.levelNumberText = Text("Number", box, 0, 10);
        GameObject icons = Make("Icons", box, 0, 40);
        // Icons and stars start inactive; the tile's script gets each one so it can switch them
        // on.
        script.iconClock = Inactive(Sprite("Clock", icons, 0, 0).gameObject);
        script.iconHand = Inactive(Sprite("Hand", icons, 0, 0).gameObject);
        script.iconSkull = Inactive(Sprite("Skull", icons, 0, 0).gameObject);
        GameObject stars = Make("Star Row", box, 0, -40);
        script.star1 = Inactive(Sprite("Star 1", stars, -30, 0).gameObject);
        script.star2 = Inactive(Sprite("Star 2", stars, 0, 0).gameObject);
        script.star3 = Inactive(Sprite("Star 3", stars, 30, 0).gameObject);
    }

    static void MakeStars(float x, float y)
    {
        tk2dTextMesh stars = Text("Stars", null, x, y);
        // The counter writes into the mesh on its own object.
        stars.gameObject.AddComponent<StarsCount>().counter = stars;
    }

    static GameObject MakeStarsPopup()
    {
        GameObject popup = Popup<StarsPopup>("Stars Popup");
        string[] names = { "Small Price", "Medium Price", "Large Price" };
        for (int i = 0; i < productIds.Length; i++)
        {
            // Rows at y 100, 0 and -100 in popup space, one per product; names is indexed
            // alongside productIds.
            tk2dTextMesh price = Text(names[i], popup, 0, 100 - i * 100);
            price.gameObject.AddComponent<LocalPrice>().productId = productIds[i];
            // The price is the button that buys its product.
            Wire(price.gameObject.AddComponent<tk2dUIItem>(), popup, "Buy", productIds[i]);
        }
        Button("Stars Close", popup, 0, -250, popup, "Close");
        // Returned so the gameplay scene can add a title to it.
        return popup;
    }

    static void MakeBuyMessage()
    {
        GameObject popup = Popup("Buy Message");
        // One text for the message and a single centered Close button.
        popup.AddComponent<BuyMessage>().textMesh = Text("Message", popup, 0, 0);
        Buttons(popup, "Close");
    }
}
