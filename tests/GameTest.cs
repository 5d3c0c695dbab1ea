using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine and the game keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh, as `dotnet run --project example` does: its own saved-data
/// folder, web requests sent to a closed local port (offline), the statics as at start, the menu
/// loaded; then it plays typed commands through the example's Commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly Commands commands = new Commands();

    // The game's and the plug-in stand-ins' statics as the program starts (the engine's own state
    // goes back with Host.Reset).
    static readonly List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();

    static GameTest()
    {
        Scenes.Register();
        IEnumerable<Type> types = typeof(GameController).Assembly.GetTypes()
            .Concat(typeof(AppStore).Assembly.GetTypes().Where(t => t.Namespace != "UnityEngine"));
        foreach (Type type in types.Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    statics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
                }
            }
        }
    }

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:9");
        Console.SetOut(output);
        Restart();
    }

    /// <summary>
    /// Quits and starts the program again on the same saved data.
    /// </summary>
    protected void Restart()
    {
        Host.Reset();
        foreach (KeyValuePair<FieldInfo, object> field in statics)
        {
            // Collections start empty; anything else gets its first value back.
            object value = field.Value is System.Collections.ICollection ? Activator.CreateInstance(field.Value.GetType()) : field.Value;
            field.Key.SetValue(null, value);
        }
        Application.LoadLevel(Scenes.Menu);
        Host.RunFrame();
    }

    /// <summary>
    /// Plays the lines as typed commands.
    /// </summary>
    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            commands.Execute(line);
        }
    }

    /// <summary>
    /// What the program printed since the last call.
    /// </summary>
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Find<tk2dTextMesh>(name).text;
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name).transform.position.x == 0;
    }

    /// <summary>
    /// Opens level N (1-based) from 02 Levels, the levels before it won, and presses Play.
    /// </summary>
    protected void PlayLevel(int number)
    {
        for (int i = 0; i < number - 1; i++)
        {
            GameDataManagement.SaveLevelData(World.Levels[i].checksum, 15000);
        }
        StarsPopupOffer.offered = true;
        Run("click Play", "click " + number, "wait 0.1", "send \"Objective Popup\" Play");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(dataPath, true);
    }
}
