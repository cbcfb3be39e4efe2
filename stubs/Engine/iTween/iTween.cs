// Stand-in for iTween (the tweening library): MoveTo, ScaleTo, RotateTo and RotateAdd each add an iTween component to
// the object that moves it over time on the engine's frame loop, removes itself when done and then sends oncomplete
// (to oncompletetarget, or else to the moved object) by SendMessage. Keys are read in any letter case; a move with
// islocal true works in the parent's space (localPosition).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeOutSine, easeOutExpo, easeOutElastic }

	enum Kind { Move, Scale, Rotate, RotateAdd }

	static List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	EaseType ease = EaseType.easeOutExpo;
	float time = 1f, elapsed, done, length;
	bool started, local;
	Vector3[] points;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.RotateAdd, args); }

	// Stops every running iTween.
	public static void Stop()
	{
		foreach (iTween tween in running.ToArray()) tween.Halt();
	}

	// A new tween replaces one of the same kind already on the object.
	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		Hashtable keys = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) keys[e.Key.ToString()] = e.Value;
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind && running.Contains(old)) old.Halt();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = keys;
		if (keys["time"] != null) tween.time = Convert.ToSingle(keys["time"]);
		object ease = keys["easetype"];
		if (ease is string) tween.ease = (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
		else if (ease != null) tween.ease = (EaseType)ease;
		running.Add(tween);
	}

	void Halt()
	{
		running.Remove(this);
		enabled = false;
		Destroy(this);
	}

	void OnDestroy() { running.Remove(this); }

	// Start and end values are taken on the first frame.
	void Begin()
	{
		started = true;
		if (kind == Kind.Move)
		{
			local = args["islocal"] is bool && (bool)args["islocal"];
			List<Vector3> path = new List<Vector3>();
			path.Add(local ? transform.localPosition : transform.position);
			if (args["path"] is Vector3[]) path.AddRange((Vector3[])args["path"]);
			else path.Add((Vector3)args["position"]);
			points = path.ToArray();
			length = 0f;
			for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
		}
		else if (kind == Kind.Scale)
		{
			from = transform.localScale;
			to = (Vector3)args["scale"];
			length = Vector3.Distance(from, to);
		}
		else if (kind == Kind.Rotate)
		{
			from = transform.eulerAngles;
			Vector3 target = (Vector3)args["rotation"];
			to = from + new Vector3(Turn(target.x - from.x), Turn(target.y - from.y), Turn(target.z - from.z));
			length = Vector3.Distance(from, to);
		}
		else
		{
			to = (Vector3)args["amount"];
			length = to.magnitude;
		}
		if (args["speed"] != null) time = length / Convert.ToSingle(args["speed"]);
	}

	// The shorter way round, in -180..180 degrees.
	static float Turn(float degrees)
	{
		degrees %= 360f;
		return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
	}

	void Update()
	{
		if (!started) Begin();
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
		Apply(Ease(t));
		if (t < 1f) return;
		Halt();
		string message = args["oncomplete"] as string;
		GameObject receiver = args["oncompletetarget"] as GameObject;
		if (!string.IsNullOrEmpty(message))
			(receiver != null ? receiver : gameObject).SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	void Apply(float f)
	{
		if (kind == Kind.Move && local) transform.localPosition = PointOnPath(f);
		else if (kind == Kind.Move) transform.position = PointOnPath(f);
		else if (kind == Kind.Scale) transform.localScale = from + (to - from) * f;
		else if (kind == Kind.Rotate) transform.rotation = Quaternion.Euler(from + (to - from) * f);
		else
		{
			transform.Rotate(to * (f - done), Space.Self);
			done = f;
		}
	}

	// A path is followed point to point in straight lines, at an even pace over its whole length.
	Vector3 PointOnPath(float f)
	{
		float left = f * length;
		for (int i = 1; i < points.Length; i++)
		{
			float leg = Vector3.Distance(points[i - 1], points[i]);
			if (left <= leg && leg > 0f) return Vector3.Lerp(points[i - 1], points[i], left / leg);
			left -= leg;
		}
		return points[points.Length - 1];
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeOutSine: return Mathf.Sin(t * (float)Math.PI / 2f);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * 2f * (float)Math.PI / 3f) + 1f;
			default: return t;
		}
	}
}
