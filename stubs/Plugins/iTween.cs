// Stand-in for iTween: MoveTo and ScaleTo really move an object over "time" seconds along a linear
// curve, end exactly on the target, and call "onupdate" and "oncomplete" back through SendMessage.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring }
	public enum LoopType { none, loop, pingPong }

	Hashtable args;
	bool isScale;
	Vector3 from, to;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd count drops the last value here, while iTween's Hash logs an error and returns
		// null.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// Does nothing here, while iTween's Init runs a zero-length tween to prepare the object.
	/// </summary>
	public static void Init(GameObject target)
	{
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			DestroyImmediate(tween);
		}
	}

	// A new tween of the same kind replaces the one running on that object.
	static void Launch(GameObject target, Hashtable args, bool isScale)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.isScale == isScale)
			{
				DestroyImmediate(old);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.isScale = isScale;
		tween.from = tween.Value;
		tween.to = (Vector3)args[isScale ? "scale" : "position"];
	}

	bool Has(string key)
	{
		return args.Contains(key) && (bool)args[key];
	}

	Vector3 Value
	{
		get { return isScale ? transform.localScale : Has("islocal") ? transform.localPosition : transform.position; }
		set
		{
			if (isScale)
			{
				transform.localScale = value;
			}
			else if (Has("islocal"))
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
		}
	}

	void Update()
	{
		float time = args.Contains("time") ? (float)args["time"] : 1f;
		elapsed += Has("ignoretimescale") ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		// Always linear whatever "easetype" says, while iTween eases with easeOutExpo by default.
		Value = Vector3.Lerp(from, to, t);
		Callback("onupdate");
		if (t < 1f)
		{
			return;
		}
		LoopType loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		elapsed = 0f;
		if (loop == LoopType.pingPong)
		{
			Vector3 end = to;
			to = from;
			from = end;
		}
		else if (loop == LoopType.none)
		{
			DestroyImmediate(this);
			Callback("oncomplete");
		}
	}

	void Callback(string name)
	{
		if (!args.Contains(name))
		{
			return;
		}
		GameObject target = args.Contains(name + "target") ? (GameObject)args[name + "target"] : gameObject;
		if (args.Contains(name + "params"))
		{
			target.SendMessage((string)args[name], args[name + "params"]);
		}
		else
		{
			target.SendMessage((string)args[name]);
		}
	}
}
