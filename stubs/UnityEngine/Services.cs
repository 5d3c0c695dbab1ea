// Part of the stand-in for the Unity engine: time, input, saved preferences, the application,
// resources, web requests, the log and what a coroutine can wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	// Keys are held for one frame; the pointer is mouse button 0 and, while pressed, one touch.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static Vector3 hostPosition;
		internal static bool hostPressed;
		static Vector3 position, lastPosition;
		static bool pressed, wasPressed;

		public static bool multiTouchEnabled { get; set; }

		static Input()
		{
			multiTouchEnabled = true;
		}

		internal static void BeginFrame()
		{
			held.Clear();
			held.UnionWith(pending);
			pending.Clear();
			wasPressed = pressed;
			lastPosition = position;
			pressed = hostPressed;
			position = hostPosition;
		}

		internal static void EndFrame()
		{
			held.Clear();
		}

		internal static void Reset()
		{
			pending.Clear();
			held.Clear();
			hostPressed = pressed = wasPressed = false;
			hostPosition = position = lastPosition = Vector3.zero;
			multiTouchEnabled = true;
		}

		public static bool GetKeyDown(KeyCode key) { return held.Contains(key); }

		/// <summary>
		/// Only button 0 is ever reported here; Unity also reports the right and middle buttons (1
		/// and 2).
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
		public static Vector3 mousePosition { get { return position; } }

		public static Touch[] touches
		{
			get
			{
				// A release gives no touch here, whereas Unity still reports the lifted touch with
				// phase Ended for that frame.
				if (!pressed)
				{
					return new Touch[0];
				}
				Touch touch = new Touch { position = position };
				if (!wasPressed)
				{
					touch.phase = TouchPhase.Began;
				}
				else
				{
					touch.deltaPosition = position - lastPosition;
					touch.phase = position == lastPosition ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				return new Touch[] { touch };
			}
		}
	}

	// A plain text file "PlayerPrefs.txt" (JSON) in Application.persistentDataPath, written on every
	// change and read again whenever that folder changes.
	public static class PlayerPrefs
	{
		class Saved
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions format = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		static Saved saved;
		static string loadedFrom;

		static Saved Load()
		{
			string dir = Application.persistentDataPath;
			if (dir != loadedFrom)
			{
				loadedFrom = dir;
				string file = Path.Combine(dir, "PlayerPrefs.txt");
				try
				{
					saved = (File.Exists(file) ? JsonSerializer.Deserialize<Saved>(File.ReadAllText(file), format) : null) ?? new Saved();
				}
				catch (JsonException)
				{
					saved = new Saved();
				}
			}
			return saved;
		}

		internal static void Unload()
		{
			loadedFrom = null;
		}

		static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
		{
			T value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		static void Set<T>(Func<Saved, Dictionary<string, T>> values, string key, T value)
		{
			Saved s = Remove(key);
			values(s)[key] = value;
			Save();
		}

		static Saved Remove(string key)
		{
			Saved s = Load();
			s.ints.Remove(key);
			s.strings.Remove(key);
			return s;
		}

		public static int GetInt(string key) { return Get(Load().ints, key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(Load().ints, key, defaultValue); }
		public static void SetInt(string key, int value) { Set(s => s.ints, key, value); }
		public static string GetString(string key) { return Get(Load().strings, key, ""); }
		public static void SetString(string key, string value) { Set(s => s.strings, key, value ?? ""); }

		public static void Save()
		{
			Saved s = Load();
			File.WriteAllText(Path.Combine(loadedFrom, "PlayerPrefs.txt"), JsonSerializer.Serialize(s, format));
		}
	}

	public static class Application
	{
		static readonly HashSet<string> made = new HashSet<string>();

		public static string loadedLevelName { get; internal set; }

		static Application()
		{
			loadedLevelName = "";
		}

		// Outside a frame the level loads at once; inside one, at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		// $PERSISTENT_DATA_PATH when set, else ".puzzle-game" under the user's home.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(dir))
				{
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".puzzle-game");
				}
				if (!made.Contains(dir) || !Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
					made.Add(dir);
				}
				return dir;
			}
		}

		public static void OpenURL(string url)
		{
			// Only prints the address, whereas Unity opens it in the browser.
			Engine.Print("OpenURL: " + url);
		}

		public static void CaptureScreenshot(string filename)
		{
			// Only prints the file name; unlike Unity, no image is written.
			Engine.Print("Screenshot: " + filename);
		}
	}

	// Reads under the program's Resources folder: a file whose name without extension is the path.
	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			string relative = path.Replace('\\', '/');
			string leaf = Path.GetFileName(relative);
			string folder = Path.Combine(root, Path.GetDirectoryName(relative) ?? "");
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string file = Directory.GetFiles(folder)
				.Where(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == leaf)
				.OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			if (file == null)
			{
				return null;
			}
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				return new TextAsset(File.ReadAllText(file)) { name = leaf };
			}
			if (type == typeof(GameObject))
			{
				// Gives an empty game object, outside the scene and named by the whole path,
				// rather than Unity's loaded prefab named after its file.
				return new GameObject(path, false);
			}
			if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				return null;
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path;
			return asset;
		}
	}

	// A real HTTP GET, started at once, with a 10 s timeout. With $WWW_HOST set (for example
	// http://127.0.0.1:8765) it goes to that scheme, host and port, same path and query.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		string content, failure;

		public WWW(string url)
		{
			try
			{
				Uri target = new Uri(url);
				string host = Environment.GetEnvironmentVariable("WWW_HOST");
				if (!string.IsNullOrEmpty(host))
				{
					Uri h = new Uri(host);
					target = new UriBuilder(target) { Scheme = h.Scheme, Host = h.Host, Port = h.Port }.Uri;
				}
				task = Fetch(target);
			}
			catch (Exception e)
			{
				failure = e.Message;
				task = Task.CompletedTask;
			}
		}

		async Task Fetch(Uri target)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(target).ConfigureAwait(false))
				{
					content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (TaskCanceledException)
			{
				failure = "Request timeout";
			}
			catch (Exception e)
			{
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		// The engine waits here (up to the timeout) before resuming a coroutine that yielded this.
		internal void Wait()
		{
			try
			{
				task.Wait(TimeSpan.FromSeconds(12));
			}
			catch (Exception)
			{
			}
			if (!task.IsCompleted && failure == null)
			{
				failure = "Request timeout";
			}
		}

		bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone && content != null ? content : ""; } }
	}

	// Everything goes to standard output; errors start with "Error: ".
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Engine.Print("Error: " + (message == null ? "Null" : message.ToString()));
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A running routine; another coroutine can yield it to wait for its end.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool done;
		internal int kind;
		internal int frame;
		internal double until;
		internal WWW www;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}
}
