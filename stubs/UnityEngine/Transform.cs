// Part of the stand-in for the Unity engine: the transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp = Vector3.zero;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position
		{
			get { return parentTf == null ? lp : parentTf.TransformPoint(lp); }
			set { lp = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTf == null ? lr : parentTf.rotation * lr; }
			set { lr = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		internal Vector3 lossyScale
		{
			get { return parentTf == null ? ls : Vector3.Scale(parentTf.lossyScale, ls); }
		}

		Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = lp + lr * Vector3.Scale(ls, point);
			return parentTf == null ? p : parentTf.TransformPoint(p);
		}

		Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTf == null ? point : parentTf.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(lr) * (p - lp), ls);
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return parentTf; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (!Engine.Alive(newParent))
			{
				newParent = null;
			}
			if (newParent == parentTf)
			{
				return;
			}
			if (newParent != null && (newParent == this || newParent.IsChildOf(this)))
			{
				Debug.LogError("Cannot make a transform the child of itself or of its children.");
				return;
			}
			bool before = gameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (parentTf != null)
			{
				parentTf.children.Remove(this);
			}
			parentTf = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				ls = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
			}
			Engine.HierarchyChanged(gameObject, before);
		}

		/// <summary>
		/// root, lossyScale and SetParent are internal here, while Unity makes them public.
		/// </summary>
		internal Transform root
		{
			get { return parentTf == null ? this : parentTf.root; }
		}

		internal bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parentTf)
			{
				if (t == other)
				{
					return true;
				}
			}
			return false;
		}

		// Moves along the object's own axes.
		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		// Degrees, about the object's own axes.
		public void Rotate(float x, float y, float z)
		{
			lr = lr * Quaternion.Euler(x, y, z);
		}

		// A child by name, or a path of names such as "A/B"; inactive children are found too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
