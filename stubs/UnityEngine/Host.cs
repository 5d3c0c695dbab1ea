// Part of the stand-in for the Unity engine: the player loop (messages, coroutines, destroys, scene
// loads, copies of objects) and the host's side of it, which no script calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// The builder makes the scene's objects; Application.LoadLevel(name) runs it.
		public static void RegisterScene(string name, Action builder)
		{
			Engine.builders[name] = builder;
		}

		// Takes go (and its children) out of the scene: an asset that only its copies bring to life.
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject member in Engine.Tree(go))
			{
				member.inScene = false;
				Engine.scene.Remove(member);
			}
			go.transform.SetParent(null, true);
			Engine.prefabs.Add(go);
			Engine.StopDead();
			return go;
		}

		public static void RunFrame()
		{
			Engine.RunFrame();
		}

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Engine.FrameTime - 1e-3);
			for (int i = 0; i < frames; i++)
			{
				Engine.RunFrame();
			}
		}

		// Held during the next frame only.
		public static void PressKey(KeyCode key)
		{
			Input.pending.Add(key);
		}

		// Pointer state from the next frame on.
		public static void SetPointer(Vector3 screenPosition, bool pressed)
		{
			Input.hostPosition = screenPosition;
			Input.hostPressed = pressed;
		}

		public static void SetFocus(bool focus)
		{
			foreach (MonoBehaviour mb in Engine.Live<MonoBehaviour>(b => b.awoken && b.enabled))
			{
				Engine.Call(mb, "OnApplicationFocus", focus, true);
			}
		}

		// Every live scene object, in creation order.
		public static IEnumerable<GameObject> SceneObjects()
		{
			return Engine.scene.Where(go => !go.destroyed).ToList();
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
			{
				path = t.name + "/" + path;
			}
			return path;
		}

		// As at program start, but the registered scenes are kept.
		public static void Reset()
		{
			foreach (Coroutine c in Engine.coroutines)
			{
				c.done = true;
			}
			Engine.coroutines.Clear();
			foreach (GameObject go in Engine.scene.Concat(Engine.prefabs.SelectMany(Engine.Tree)).ToList())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			Engine.scene.Clear();
			Engine.prefabs.Clear();
			Engine.toDestroy.Clear();
			Engine.pendingLoad = null;
			Engine.building = Engine.inFrame = false;
			Engine.phase = 0;
			Engine.frame = 0;
			Engine.time = 0;
			Application.loadedLevelName = "";
			Input.Reset();
			PlayerPrefs.Unload();
			Random.Reset();
		}
	}

	internal static class Engine
	{
		internal const float FrameTime = 1f / 60f;
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> prefabs = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static bool building, inFrame;
		internal static int phase, frame;
		internal static double time;
		internal static string pendingLoad;

		const int EndOfFramePhase = 5;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static bool Alive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		internal static void Print(string line)
		{
			Console.WriteLine(line);
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			MethodBase site = e.TargetSite;
			string where = site == null || site.DeclaringType == null ? "" : " (at " + site.DeclaringType.Name + "." + site.Name + ")";
			Debug.LogError(e.GetType().Name + ": " + e.Message + where);
		}

		// Pre-order: the object, then its children's trees.
		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			AddTree(root, all);
			return all;
		}

		static void AddTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children)
			{
				AddTree(child.gameObject, all);
			}
		}

		// Components of active scene objects, in creation order, read as the loop goes.
		internal static IEnumerable<T> Live<T>(Func<T, bool> filter) where T : Component
		{
			foreach (GameObject go in scene.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					T t = c as T;
					if (t != null && !c.destroyed && go.activeInHierarchy && filter(t))
					{
						yield return t;
					}
				}
			}
		}

		// ---- messages ----

		// The most-derived declaration of the method, public or not; with an argument, one taking it
		// is preferred to one taking nothing.
		static MethodInfo Find(Type type, string name, bool hasArg, object arg)
		{
			string key = type.FullName + "|" + name + "|" + (hasArg ? (arg == null ? "null" : arg.GetType().FullName) : "");
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				if (hasArg)
				{
					found = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m.GetParameters()[0].ParameterType, arg, false))
						?? candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m.GetParameters()[0].ParameterType, arg, true));
				}
				found = found ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			methods[key] = found;
			return found;
		}

		static bool Fits(Type parameter, object arg, bool converting)
		{
			if (arg == null)
			{
				return !parameter.IsValueType;
			}
			if (parameter.IsInstanceOfType(arg))
			{
				return true;
			}
			return converting && arg is IConvertible && (parameter.IsPrimitive || parameter == typeof(string) || parameter == typeof(decimal));
		}

		// Calls the message if the component's type has it; true when it does. A routine it returns
		// runs as a coroutine; an exception is logged, as the engine does.
		internal static bool Call(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(target.GetType(), name, hasArg, arg);
			if (m == null)
			{
				return false;
			}
			object result;
			try
			{
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new object[] { arg == null || p.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) };
				}
				result = m.Invoke(target, args);
			}
			catch (Exception e)
			{
				LogException(e);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && target.gameObject.activeInHierarchy)
			{
				StartRoutine(target, routine);
			}
			return true;
		}

		// SendMessage: every behaviour of an active object, enabled or not.
		internal static void Send(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Call(mb, name, arg, hasArg))
				{
					received = true;
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static void Awake(Component c)
		{
			c.awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				// Only Awake is sent here. Unity calls OnEnable right after Awake on an enabled
				// behaviour.
				Call(mb, "Awake", null, false);
			}
		}

		// Awake for every component of active scene objects in the list that has not had it.
		static void AwakeAll(IEnumerable<GameObject> objects)
		{
			foreach (GameObject go in objects.ToList())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!c.awoken && !c.destroyed && go.inScene && go.activeInHierarchy)
					{
						Awake(c);
					}
				}
			}
		}

		// After SetActive or a new parent: a newly active tree wakes, an inactive one loses its coroutines.
		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			bool active = go.activeInHierarchy;
			if (active && !wasActive && !building)
			{
				AwakeAll(Tree(go));
			}
			else if (!active && wasActive)
			{
				StopDead();
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (!Alive(owner) || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (c.done)
			{
				return;
			}
			if (!more)
			{
				Finish(c, true);
				return;
			}
			object wait = c.routine.Current;
			c.kind = 0;
			c.frame = frame + 1;
			if (wait is WaitForSeconds)
			{
				c.kind = 1;
				c.until = time + ((WaitForSeconds)wait).seconds;
			}
			else if (wait is WaitForEndOfFrame)
			{
				c.kind = 2;
				c.frame = inFrame && phase < EndOfFramePhase ? frame : frame + 1;
			}
			else if (wait is WWW)
			{
				c.kind = 4;
				c.www = (WWW)wait;
			}
			else
			{
				Coroutine other = wait as Coroutine;
				if (wait is IEnumerator)
				{
					other = StartRoutine(c.owner, (IEnumerator)wait);
				}
				if (other != null && !other.done)
				{
					c.kind = 3;
					other.waiters.Add(c);
				}
			}
		}

		// A finished routine resumes the ones waiting on it at once.
		static void Finish(Coroutine c, bool resumeWaiters)
		{
			c.done = true;
			coroutines.Remove(c);
			if (resumeWaiters)
			{
				foreach (Coroutine waiter in c.waiters.ToArray())
				{
					if (!waiter.done && OwnerActive(waiter))
					{
						Step(waiter);
					}
				}
			}
		}

		static bool OwnerActive(Coroutine c)
		{
			return Alive(c.owner) && c.owner.gameObject.activeInHierarchy;
		}

		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.Where(c => match(c)).ToList())
			{
				Finish(c, false);
			}
		}

		// Coroutines of destroyed or inactive objects stop.
		internal static void StopDead()
		{
			StopWhere(c => !OwnerActive(c));
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.frame > frame)
				{
					continue;
				}
				if (!OwnerActive(c))
				{
					Finish(c, false);
				}
				else if (endOfFrame ? c.kind == 2 : c.kind == 0 || c.kind == 4 || (c.kind == 1 && time >= c.until - 1e-6))
				{
					if (c.kind == 4)
					{
						c.www.Wait();
					}
					Step(c);
				}
			}
		}

		// ---- the frame ----

		internal static void RunFrame()
		{
			if (inFrame)
			{
				throw new InvalidOperationException("RunFrame called inside a frame.");
			}
			FlushDestroys();
			frame++;
			// Time moves a fixed 1/60 s each frame, so frame 3 runs at 0.05 s. In Unity, time
			// follows how long each frame really took.
			time = frame * (double)FrameTime;
			Input.BeginFrame();
			inFrame = true;
			try
			{
				phase = 1;
				RunStarts();
				phase = 2;
				// FixedUpdate runs exactly once each frame here. In Unity it runs zero or more
				// times a frame to keep its own fixed step.
				foreach (MonoBehaviour mb in Live<MonoBehaviour>(b => b.started && b.enabled))
				{
					Call(mb, "FixedUpdate", null, false);
				}
				phase = 3;
				foreach (MonoBehaviour mb in Live<MonoBehaviour>(b => b.started && b.enabled))
				{
					Call(mb, "Update", null, false);
				}
				// No LateUpdate is sent in this loop. Unity calls LateUpdate on enabled behaviours
				// every frame, after Update.
				phase = 4;
				RunCoroutines(false);
				phase = EndOfFramePhase;
				RunCoroutines(true);
				phase = 6;
				FlushDestroys();
				phase = 7;
				if (pendingLoad != null)
				{
					string name = pendingLoad;
					pendingLoad = null;
					Load(name);
				}
			}
			finally
			{
				inFrame = false;
				phase = 0;
				Input.EndFrame();
			}
		}

		// Start before a behaviour's first Update; behaviours made during this phase start in it too.
		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in Live<MonoBehaviour>(b => b.awoken && !b.started && b.enabled))
				{
					any = true;
					mb.started = true;
					Call(mb, "Start", null, false);
				}
				if (!any)
				{
					return;
				}
			}
		}

		// ---- scene loads ----

		internal static void LoadLevel(string name)
		{
			if (inFrame || building)
			{
				pendingLoad = name;
			}
			else
			{
				Load(name);
			}
		}

		static void Load(string name)
		{
			Action builder;
			if (!builders.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			FlushDestroys();
			foreach (GameObject go in scene.ToArray())
			{
				if (go.transform.parent == null && !go.keep)
				{
					DestroyNow(go);
				}
			}
			StopDead();
			Application.loadedLevelName = name;
			int first = scene.Count;
			building = true;
			try
			{
				builder();
			}
			finally
			{
				building = false;
			}
			AwakeAll(scene.Skip(first));
			FlushDestroys();
		}

		// ---- destroys ----

		internal static void Destroy(Object obj)
		{
			if (Alive(obj) && !obj.dying)
			{
				obj.dying = true;
				toDestroy.Add(obj);
			}
		}

		static void FlushDestroys()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
			StopDead();
		}

		static void DestroyNow(Object obj)
		{
			if (!Alive(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = Tree(go);
				foreach (GameObject member in tree)
				{
					foreach (Component c in member.components.ToArray())
					{
						OnDestroy(c);
					}
				}
				Transform parent = go.transform.parentTf;
				if (parent != null)
				{
					parent.children.Remove(go.transform);
					go.transform.parentTf = null;
				}
				foreach (GameObject member in tree)
				{
					member.destroyed = true;
					member.components.ForEach(c => c.destroyed = true);
					scene.Remove(member);
				}
				return;
			}
			Component component = obj as Component;
			if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			if (component != null)
			{
				OnDestroy(component);
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		static void OnDestroy(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed)
			{
				Call(mb, "OnDestroy", null, false);
			}
		}

		// ---- copies ----

		// Copies the whole tree with every component; fields that point inside the tree point at the copies.
		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!Alive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object asset = original.CloneRaw();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Copy(source, null, map);
			foreach (Component c in map.Values.OfType<Component>())
			{
				if (!(c is Transform))
				{
					Remap(c, map);
				}
			}
			root.name = source.name + "(Clone)";
			// The copy's root is always made active, even when the original is inactive; its
			// children keep their own state from Copy. In Unity, a copy of an inactive object
			// stays inactive.
			root.SetActive(true);
			root.transform.lp = placed ? position : source.transform.position;
			root.transform.lr = placed ? rotation : source.transform.rotation;
			List<GameObject> tree = Tree(root);
			foreach (GameObject go in tree)
			{
				go.inScene = true;
				scene.Add(go);
			}
			if (!building)
			{
				AwakeAll(tree);
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.tag = source.tag;
			if (!source.activeSelf)
			{
				go.SetActive(false);
			}
			map[source] = go;
			map[source.transform] = go.transform;
			Transform from = source.transform, to = go.transform;
			to.lp = from.lp;
			to.lr = from.lr;
			to.ls = from.ls;
			if (parent != null)
			{
				to.parentTf = parent;
				parent.children.Add(to);
			}
			foreach (Component c in source.components)
			{
				if (!(c is Transform) && !c.destroyed)
				{
					Component copy = c.CloneFor(go);
					go.components.Add(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in from.children)
			{
				Copy(child.gameObject, to, map);
			}
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					Object target;
					if (value == null)
					{
						continue;
					}
					if (value is Delegate)
					{
						// Event handlers are not part of a copy.
						f.SetValue(c, null);
					}
					else if (value is Object)
					{
						if (map.TryGetValue((Object)value, out target))
						{
							f.SetValue(c, target);
						}
					}
					else if (value is Object[])
					{
						Object[] copy = (Object[])((Object[])value).Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							if ((object)copy[i] != null && map.TryGetValue(copy[i], out target))
							{
								copy[i] = target;
							}
						}
						f.SetValue(c, copy);
					}
				}
			}
		}
	}
}
