// Stand-in for iTween (Pixelplacement): iTween.MoveTo(gameObject, iTween.Hash(...)) moves an object along "path" (a
// Catmull-Rom curve through the nodes, starting from where the object stands unless "movetopath" is false) or to
// "position", taking "time" seconds or going at "speed" units a second, after "delay", eased by "easetype" and repeated
// by "looptype". It calls "onstart", "onupdate" and "oncomplete" by name with SendMessage on "...target" (the moved object
// unless given), passing "...params". Moves advance in scaled time in Update; a new MoveTo on an object ends the move it
// had; iTween.Stop ends moves at once.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeOutExpo }

	public enum LoopType { none, loop, pingPong }

	Hashtable args;
	Vector3[] points;		// a path: the curve's control points (nodes with an extra point at each end); else from, to
	bool isPath;
	float time;
	float delay;
	float elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool reverse;
	bool started;
	bool stopped;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: the arguments must come in name, value pairs");
			return null;
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null)
		{
			return;
		}
		Stop(target);
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(new Hashtable(args, StringComparer.OrdinalIgnoreCase));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish();
		}
	}

	void Setup(Hashtable a)
	{
		args = a;
		Vector3 from = transform.position;
		float length;
		if (a.Contains("path"))
		{
			Vector3[] nodes = a["path"] as Vector3[];
			if (nodes == null || nodes.Length == 0)
			{
				Debug.LogWarning("iTween.MoveTo " + name + ": no path");
				Finish();
				return;
			}
			List<Vector3> list = new List<Vector3>(nodes);
			if ((!a.Contains("movetopath") || (bool)a["movetopath"]) && list[0] != from)
			{
				list.Insert(0, from);
			}
			if (list.Count == 1)
			{
				list.Add(list[0]);
			}
			int n = list.Count;
			list.Insert(0, list[0] + (list[0] - list[1]));
			list.Add(list[n] + (list[n] - list[n - 1]));
			points = list.ToArray();
			isPath = true;
			length = PathLength(points);
		}
		else
		{
			Vector3 to = from;
			if (a["position"] is Vector3)
			{
				to = (Vector3)a["position"];
			}
			else if (a["position"] is Transform)
			{
				to = ((Transform)a["position"]).position;
			}
			points = new Vector3[] { from, to };
			length = Vector3.Distance(from, to);
		}
		if (a.Contains("speed"))
		{
			float speed = Convert.ToSingle(a["speed"]);
			time = speed > 0f ? length / speed : 0f;
		}
		else
		{
			time = a.Contains("time") ? Convert.ToSingle(a["time"]) : 1f;
		}
		delay = a.Contains("delay") ? Convert.ToSingle(a["delay"]) : 0f;
		if (a.Contains("easetype"))
		{
			easeType = a["easetype"] is EaseType ? (EaseType)a["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), a["easetype"].ToString(), true);
		}
		if (a.Contains("looptype"))
		{
			loopType = a["looptype"] is LoopType ? (LoopType)a["looptype"] : (LoopType)Enum.Parse(typeof(LoopType), a["looptype"].ToString(), true);
		}
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
			{
				return;
			}
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			Callback("onstart");
			if (stopped)
			{
				return;
			}
		}
		elapsed += dt;
		float percent = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float eased = Ease(easeType, percent);
		transform.position = At(reverse ? 1f - eased : eased);
		Callback("onupdate");
		if (stopped || percent < 1f)
		{
			return;
		}
		if (loopType == LoopType.none)
		{
			Finish();
			Callback("oncomplete");
		}
		else
		{
			elapsed = 0f;
			if (loopType == LoopType.pingPong)
			{
				reverse = !reverse;
			}
		}
	}

	void Finish()
	{
		stopped = true;
		Destroy(this);
	}

	Vector3 At(float t)
	{
		if (!isPath)
		{
			return points[0] + (points[1] - points[0]) * t;
		}
		return Interp(points, t);
	}

	// A point of the Catmull-Rom curve through points[1..n-2] (points[0] and points[n-1] only steer the ends).
	static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		t = Mathf.Clamp01(t);
		int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - cur;
		Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	static float PathLength(Vector3[] pts)
	{
		int samples = (pts.Length - 3) * 20;
		float length = 0f;
		Vector3 prev = Interp(pts, 0f);
		for (int i = 1; i <= samples; i++)
		{
			Vector3 p = Interp(pts, (float)i / samples);
			length += Vector3.Distance(prev, p);
			prev = p;
		}
		return length;
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
		case EaseType.linear:
			return t;
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeOutQuad:
			return t * (2f - t);
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
		case EaseType.easeInSine:
			return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
		case EaseType.easeOutSine:
			return Mathf.Sin(t * Mathf.PI * 0.5f);
		case EaseType.easeInOutSine:
			return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
		default:
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}

	void Callback(string kind)
	{
		string method = args[kind] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject target = args[kind + "target"] as GameObject;
		if ((object)target == null)
		{
			target = gameObject;
		}
		if (target == null)
		{
			return;
		}
		object param = args[kind + "params"];
		if (param != null)
		{
			target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}
}
