// Part of the stand-in for the Unity engine: the built-in components (camera, box collider, sound,
// particles), the raycast, the screen and the plain assets. Nothing is drawn or heard: a sound or
// particle effect prints one line.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	// Orthographic: world = camera position + (screen - centre) * (2 * orthographicSize / Screen.height).
	public class Camera : Behaviour
	{
		public float orthographicSize = 480f;

		// The enabled camera on the active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.scene)
				{
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled)
						{
							return cam;
						}
					}
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 p = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(p.x + (screen.x - Screen.width / 2f) * k, p.y + (screen.y - Screen.height / 2f) * k, p.z + screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((world.x - p.x) / k + Screen.width / 2f, (world.y - p.y) / k + Screen.height / 2f, world.z - p.z);
		}

		// From the screen point at the camera's depth, straight along +z.
		public Ray ScreenPointToRay(Vector3 screen)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public class Collider : Component
	{
	}

	// An axis-aligned box: centred at the object's position, half extents size / 2 times
	// the object's lossy scale; rotation is ignored.
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		// Rays go along +z: a hit when the box spans the origin's x and y and reaches into
		// [origin.z, origin.z + maxDistance].
		internal bool Hit(Ray ray, float maxDistance, out float distance)
		{
			Vector3 c = transform.position;
			Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2f;
			Vector3 o = ray.origin;
			distance = Math.Max(c.z - Math.Abs(half.z) - o.z, 0f);
			return Math.Abs(o.x - c.x) <= Math.Abs(half.x) && Math.Abs(o.y - c.y) <= Math.Abs(half.y)
				&& c.z + Math.Abs(half.z) >= o.z && distance <= maxDistance;
		}
	}

	public static class Physics
	{
		// The nearest box collider of an active object along the ray.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			BoxCollider best = null;
			float bestDistance = float.PositiveInfinity;
			foreach (GameObject go in Engine.scene)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					float distance;
					if (box != null && !box.destroyed && box.Hit(ray, maxDistance, out distance) && distance < bestDistance)
					{
						best = box;
						bestDistance = distance;
					}
				}
			}
			if (best == null)
			{
				return false;
			}
			hitInfo = new RaycastHit { collider = best };
			return true;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;

		public void Play()
		{
			PlayClipAtPoint(clip, Vector3.zero);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Engine.Print("Play: " + (clip == null ? "(no clip)" : clip.name));
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
			Engine.Print("Particles: " + gameObject.name);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}
}
