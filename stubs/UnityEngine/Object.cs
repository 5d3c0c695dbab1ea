// Part of the stand-in for the Unity engine: objects, game objects and the component base classes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, dying;
		internal string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		public override string ToString()
		{
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = Engine.Alive(a), bLive = Engine.Alive(b);
			if (!aLive || !bLive)
			{
				return aLive == bLive;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Engine.Alive(o);
		}

		internal Object CloneRaw()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = copy.dying = false;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null)
			{
				go.transform.root.gameObject.keep = true;
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, keep;
		bool active = true;
		readonly Transform tf;

		public string tag = "Untagged";

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			tf = new Transform();
			tf.go = this;
			tf.awoken = true;
			components.Add(tf);
			if (register)
			{
				inScene = true;
				Engine.scene.Add(this);
			}
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		internal bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return inScene && !destroyed && active && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			bool before = activeInHierarchy;
			active = value;
			Engine.HierarchyChanged(this, before);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				T found = c as T;
				if (found != null && !c.destroyed)
				{
					return found;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			if (typeof(T) == typeof(Transform))
			{
				return tf as T;
			}
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			if (inScene && !Engine.building && activeInHierarchy)
			{
				Engine.Awake(c);
			}
			return c;
		}

		public void SendMessage(string methodName)
		{
			Engine.Send(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.Send(this, methodName, value, true);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// Active scene objects only; a name, or a path such as "A/B" ("/A/B" from a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.scene)
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.tf;
				int i = parts.Length - 2;
				while (i >= 0 && t.parent != null && t.parent.name == parts[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (!rooted || t.parent == null))
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object carries gives an empty array here, even a tag that is not
			// defined; Unity throws for a tag that is not defined.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.scene)
			{
				if (go.tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		// A component's name is its game object's.
		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set
			{
				if (go != null)
				{
					go.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}

		public T GetComponent<T>() where T : class
		{
			return go.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			go.SendMessage(methodName, value);
		}

		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }

		internal Component CloneFor(GameObject owner)
		{
			Component copy = (Component)CloneRaw();
			copy.go = owner;
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Unity exposes enabled as a public property; here it is an internal field, so scripts can
		/// neither read nor set it.
		/// </summary>
		internal bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartRoutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
