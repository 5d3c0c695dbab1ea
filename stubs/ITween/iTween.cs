// Stand-in for iTween: every tween is applied at its end at once. "delay", "time" and the ease
// are accepted and ignored; ScaleFrom and the shakes end where the object was, so they change nothing.
using System.Collections;
using UnityEngine;

public static class iTween
{
	public enum EaseType
	{
		easeOutQuint, easeInOutExpo, spring, easeInBack, easeOutElastic
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void Init(GameObject target)
	{
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		target.transform.position = position;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (IsLocal(args))
		{
			target.transform.localPosition = Override(target.transform.localPosition, args);
		}
		else
		{
			target.transform.position = Override(target.transform.position, args);
		}
	}

	// Moves by the given amounts in the object's own space.
	public static void MoveBy(GameObject target, Hashtable args)
	{
		target.transform.Translate(Float(args, "x", 0f), Float(args, "y", 0f), Float(args, "z", 0f));
	}

	public static void MoveUpdate(GameObject target, Vector3 position, float time)
	{
		target.transform.position = position;
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		target.transform.localScale = scale;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		target.transform.localScale = Override(target.transform.localScale, args);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
	}

	public static void RotateTo(GameObject target, Vector3 eulerAngles, float time)
	{
		target.transform.eulerAngles = eulerAngles;
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		target.transform.eulerAngles = Override(target.transform.eulerAngles, args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
	}

	public static void ShakeRotation(GameObject target, Hashtable args)
	{
	}

	// Sends the end value ("to") to the "onupdate" method of "onupdatetarget" (else the target).
	public static void ValueTo(GameObject target, Hashtable args)
	{
		string method = Arg(args, "onupdate") as string;
		if (method == null)
		{
			return;
		}
		GameObject receiver = Arg(args, "onupdatetarget") as GameObject;
		if (receiver == null)
		{
			receiver = target;
		}
		receiver.SendMessage(method, Arg(args, "to"));
	}

	// Keys are matched without regard to case ("islocal", "isLocal", "easetype", "easeType").
	static object Arg(Hashtable args, string key)
	{
		foreach (DictionaryEntry entry in args)
		{
			string name = entry.Key as string;
			if (name != null && string.Equals(name, key, System.StringComparison.OrdinalIgnoreCase))
			{
				return entry.Value;
			}
		}
		return null;
	}

	static float Float(Hashtable args, string key, float otherwise)
	{
		object value = Arg(args, key);
		return value == null ? otherwise : System.Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	static bool IsLocal(Hashtable args)
	{
		object value = Arg(args, "islocal");
		return value is bool && (bool)value;
	}

	// The given "x", "y", "z" replace those components; the others keep their value.
	static Vector3 Override(Vector3 current, Hashtable args)
	{
		return new Vector3(Float(args, "x", current.x), Float(args, "y", current.y), Float(args, "z", current.z));
	}
}
