/*
 * Reads one console line at a time and turns it into input for the game host. Execute splits the
 * line into words and echoes it. Run matches the first word and the argument count to a command,
 * then drives Host (pointer, keys, focus, frames, time), loads a scene or delivers a message
 * through Scenes. Object lookups go through Find and OnScreen, so a command only reaches active
 * objects whose position projects inside the main camera's view. The only state kept between lines
 * is the pointer's last screen position, and every path except `quit` returns true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays one typed command a line: what the player's taps and keys would do.
/// </summary>
public class Commands
{
    /// <summary>
    /// Screen position of the last `down` or `move`; `up` releases the pointer here, so an `up`
    /// before either of them uses the zero vector.
    /// </summary>
    Vector3 pointer;

    /// <summary>
    /// Runs one line; false once the line asks to quit.
    /// </summary>
    public bool Execute(string line)
    {
        // A null line becomes empty and yields no words, so the Trim below never sees null; a
        // blank or comment-only line such as "# note" returns before anything is echoed.
        List<string> words = Split(line ?? "");
        if (words.Count == 0)
        {
            return true;
        }
        Console.WriteLine("> " + line.Trim());
        // Any exception from a command, such as a FormatException from ParseFloat on "wait abc",
        // is printed and the loop goes on, since true is returned.
        try
        {
            return Run(words, line);
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            return true;
        }
    }

    bool Run(List<string> words, string line)
    {
        // Only the command word is lowercased; arguments keep their case, so "Focus true" works
        // but "focus True" falls through to the unknown-command error.
        string command = words[0].ToLowerInvariant();
        if (command == "quit")
        {
            return false;
        }
        // Releases the pointer where the last `down` or `move` left it, then runs one frame so the
        // release is processed before the next command.
        if (command == "up" && words.Count == 1)
        {
            Host.SetPointer(pointer, false);
            Host.RunFrame();
            return true;
        }
        // `show` alone lists every active object; `show name` lists only the found object and the
        // objects under it.
        if (command == "show" && words.Count <= 2)
        {
            Show(words.Count == 2 ? words[1] : null);
            return true;
        }
        if (words.Count == 2)
        {
            if (command == "scene")
            {
                Application.LoadLevel(words[1]);
                Host.RunFrame();
                return true;
            }
            if (command == "wait")
            {
                // Seconds are parsed with the invariant culture, so "wait 0.5" means half a second
                // on any locale.
                Host.RunSeconds(ParseFloat(words[1]));
                return true;
            }
            if (command == "focus" && (words[1] == "true" || words[1] == "false"))
            {
                Host.SetFocus(words[1] == "true");
                Host.RunFrame();
                return true;
            }
            if (command == "key")
            {
                KeyCode key;
                // ignoreCase lets "key space" match KeyCode.Space; Enum.TryParse also accepts a
                // number, which is taken as the key's underlying value.
                if (!Enum.TryParse(words[1], true, out key))
                {
                    return Error("no key " + words[1]);
                }
                Host.PressKey(key);
                Host.RunFrame();
                return true;
            }
            if (command == "click")
            {
                GameObject go = Find(words[1]);
                tk2dUIItem item = go != null ? go.GetComponent<tk2dUIItem>() : null;
                if (item == null)
                {
                    // The error says which test failed: no active object by that name or path, or
                    // an object without a tk2dUIItem.
                    return Error(go == null ? "no active object " + words[1] : words[1] + " is not a button");
                }
                // A tap can only land on what is visible, so an active button outside the camera's
                // view is refused rather than clicked.
                if (!OnScreen(go))
                {
                    return Error(words[1] + " is off the screen");
                }
                item.Click();
                Host.RunFrame();
                return true;
            }
        }
        // `send target method [arg]` delivers a message directly, but only if some button recorded
        // by Scenes.Wire sends that exact message and argument to the target and at least one of
        // those buttons is on screen.
        if (command == "send" && (words.Count == 3 || words.Count == 4))
        {
            GameObject go = Find(words[1]);
            if (go == null)
            {
                return Error("no active object " + words[1]);
            }
            // The argument is typed by ParseArgument so it can equal the one stored at wiring
            // time: `send "Screen Manager" LoadScene "02 Levels"` passes the string, while "3"
            // becomes an int and matches only an int.
            object arg = words.Count == 4 ? ParseArgument(words[3]) : null;
            List<GameObject> buttons = Scenes.Senders(go, words[2], arg);
            if (buttons.Count == 0)
            {
                return Error("no button sends " + words[2] + " to " + words[1]);
            }
            if (!buttons.Exists(OnScreen))
            {
                return Error(words[1] + " is off the screen");
            }
            // The message is sent directly rather than through one of the buttons found, so the
            // result does not depend on which of them is on screen.
            Scenes.Send(go, words[2], arg);
            Host.RunFrame();
            return true;
        }
        if ((command == "down" || command == "move") && words.Count == 3)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return Error("no main camera");
            }
            // x and y are world units at z 0, turned into a screen point by the main camera; the
            // point is kept so a later `up` releases at the same spot.
            pointer = camera.WorldToScreenPoint(new Vector3(ParseFloat(words[1]), ParseFloat(words[2]), 0));
            Host.SetPointer(pointer, true);
            Host.RunFrame();
            return true;
        }
        return Error("unknown command or wrong arguments: " + line.Trim());
    }

    /// <summary>
    /// Prints and returns true, so a rejected command never ends the session.
    /// </summary>
    static bool Error(string message)
    {
        Console.WriteLine("Error: " + message);
        return true;
    }

    /// <summary>
    /// Where a tap can reach: active, and inside the main camera's view.
    /// </summary>
    static bool OnScreen(GameObject go)
    {
        Camera camera = Camera.main;
        // Inactive objects, and any scene without a main camera, count as unreachable.
        if (camera == null || !go.activeInHierarchy)
        {
            return false;
        }
        Vector3 p = camera.WorldToScreenPoint(go.transform.position);
        // Edges are inclusive: a point exactly at x = Screen.width still counts as on screen.
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }

    /// <summary>
    /// The first active object with that name (or that path, "Parent/Child").
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject byPath = null;
        // An exact name match returns at once. A path match is only kept as a fallback, the first
        // one found, and only when the name contains '/'. For "Top Bar/Retry" no object carries
        // that name, so the object with that path is returned after the whole scan.
        foreach (GameObject go in Host.SceneObjects())
        {
            if (go == null || !go.activeInHierarchy)
            {
                continue;
            }
            if (go.name == name)
            {
                return go;
            }
            if (byPath == null && name.Contains("/") && Host.PathOf(go) == name)
            {
                byPath = go;
            }
        }
        return byPath;
    }

    /// <summary>
    /// One line an active object (under `name`): path, position, tag, text, sprite.
    /// </summary>
    static void Show(string name)
    {
        GameObject root = null;
        if (name != null)
        {
            root = Find(name);
            if (root == null)
            {
                Error("no active object " + name);
                return;
            }
        }
        foreach (GameObject go in Host.SceneObjects())
        {
            // IsUnder accepts the root itself, so `show Tables` lists Tables and all its active
            // descendants.
            if (go == null || !go.activeInHierarchy || (root != null && !IsUnder(go.transform, root.transform)))
            {
                continue;
            }
            Vector3 p = go.transform.position;
            StringBuilder line = new StringBuilder(Host.PathOf(go));
            line.Append(" (").Append(Number(p.x)).Append(", ").Append(Number(p.y)).Append(", ").Append(Number(p.z)).Append(")");
            if (go.tag != "Untagged")
            {
                line.Append(" tag ").Append(go.tag);
            }
            tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
            if (mesh != null)
            {
                // Line breaks in the text are written as \n so each object keeps to one output
                // line.
                line.Append(" text \"").Append((mesh.text ?? "").Replace("\n", "\\n")).Append("\"");
            }
            tk2dSprite sprite = go.GetComponent<tk2dSprite>();
            if (sprite != null && sprite.CurrentSpriteName != "")
            {
                line.Append(" sprite ").Append(sprite.CurrentSpriteName);
            }
            Console.WriteLine(line.ToString());
        }
    }

    static bool IsUnder(Transform t, Transform root)
    {
        // The walk starts at t itself, so t == root counts as under.
        for (; t != null; t = t.parent)
        {
            if (t == root)
            {
                return true;
            }
        }
        return false;
    }

    static string Number(float value)
    {
        // Rounds to one decimal place and formats in the invariant culture: 12.345 prints as
        // "12.3", with '.' on any locale.
        return Math.Round(value, 1).ToString(CultureInfo.InvariantCulture);
    }

    static float ParseFloat(string text)
    {
        return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An int, a float, true or false, else the text itself.
    /// </summary>
    static object ParseArgument(string text)
    {
        int i;
        float f;
        // Order matters: int is tried first, so "3" gives int 3 and "3.5" gives float 3.5; "1e3"
        // fails as an int and becomes float 1000. Only lowercase true and false become bools;
        // anything else, like "stars.small", stays text.
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
        {
            return i;
        }
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        if (text == "true" || text == "false")
        {
            return text == "true";
        }
        return text;
    }

    /// <summary>
    /// Words split at spaces; double quotes group a name with spaces; '#' outside quotes starts a
    /// comment.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line)
        {
            // A quote toggles quoting and marks the word as present, so "" yields an empty word
            // and a"b c" yields the single word "ab c"; an unclosed quote keeps the rest of the
            // line in one word.
            if (c == '"')
            {
                quoted = !quoted;
                any = true;
            }
            else if (!quoted && c == '#')
            {
                // '#' ends the line only outside quotes; inside them it is kept as a character.
                break;
            }
            else if (!quoted && char.IsWhiteSpace(c))
            {
                // Runs of whitespace produce no empty words, since `any` stays false until a
                // character or a quote arrives.
                if (any)
                {
                    words.Add(word.ToString());
                }
                word.Clear();
                any = false;
            }
            else
            {
                word.Append(c);
                any = true;
            }
        }
        if (any)
        {
            words.Add(word.ToString());
        }
        return words;
    }
}
