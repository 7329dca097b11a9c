// Stands in for LeanTween: tweens of position, rotation and scale that a hidden LeanTween object advances each
// frame in scaled time; a tween ends on its exact end value and then calls its onComplete; cancel drops a tween
// without the callback.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub keeps only three of LeanTween's many ease types.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeInOutQuad }

public class LTSpline
{
	public Vector3[] pts;

	// pts[0] and pts[last] are control points; the path runs from pts[1] to pts[last - 1]
	public LTSpline(params Vector3[] pts) { this.pts = (Vector3[])pts.Clone(); }

	internal Vector3 point(float t)
	{
		int segs = pts.Length - 3;
		if (segs < 1) return pts[pts.Length > 1 ? 1 : 0];
		float f = Mathf.Clamp01(t) * segs;
		int i = Math.Min((int)f, segs - 1);
		float u = f - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * u * u + (3f * b - a - 3f * c + d) * u * u * u);
	}
}

public class LTDescr
{
	internal enum Kind { Move, MoveLocal, MoveSpline, Rotate, RotateLocal, Scale }

	static int nextId;
	internal GameObject go;
	internal Kind kind;
	internal Vector3 from, to;
	internal Transform target;
	internal LTSpline spline;
	internal float time, delay, passed;
	internal bool started, done;
	LeanTweenType ease = LeanTweenType.linear;
	Action onComplete;
	Action<object> onCompleteObject;

	public int id { get; private set; }

	internal LTDescr(GameObject go, Kind kind, float time) { this.go = go; this.kind = kind; this.time = time; id = ++nextId; }

	public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
	/// <summary>
	/// The stub always passes null to this callback and has no setOnCompleteParam, unlike
	/// LeanTween, which passes the parameter set there.
	/// </summary>
	public LTDescr setOnComplete(Action<object> a) { onCompleteObject = a; return this; }
	public LTDescr setDelay(float d) { delay = d; return this; }
	public LTDescr setEase(LeanTweenType e) { ease = e; return this; }

	static float angle(float from, float to) { return from + ((to - from) % 360f + 540f) % 360f - 180f; }

	// advances by dt; true when the tween has just ended
	internal bool step(float dt)
	{
		passed += dt;
		if (passed < delay) return false;
		Transform t = go.transform;
		if (!started)
		{
			started = true;
			from = kind == Kind.Move ? t.position : kind == Kind.MoveLocal ? t.localPosition : kind == Kind.Scale ? t.localScale
				: kind == Kind.Rotate ? t.eulerAngles : t.localEulerAngles;
			if (kind == Kind.Rotate || kind == Kind.RotateLocal)
				from = new Vector3(angle(to.x, from.x), angle(to.y, from.y), angle(to.z, from.z));
		}
		float r = time <= 0f ? 1f : Mathf.Clamp01((passed - delay) / time);
		float e = ease == LeanTweenType.easeInQuad ? r * r
			: ease == LeanTweenType.easeInOutQuad ? (r < 0.5f ? 2f * r * r : 1f - 2f * (1f - r) * (1f - r)) : r;
		Vector3 end = target != null ? target.position : to;
		Vector3 v = r >= 1f ? end : from + (end - from) * e;
		switch (kind)
		{
			case Kind.Move: t.position = v; break;
			case Kind.MoveLocal: t.localPosition = v; break;
			case Kind.MoveSpline: t.position = spline.point(e); break;
			case Kind.Rotate: t.eulerAngles = v; break;
			case Kind.RotateLocal: t.localEulerAngles = v; break;
			case Kind.Scale: t.localScale = v; break;
		}
		return r >= 1f;
	}

	internal void complete()
	{
		if (onComplete != null) onComplete();
		if (onCompleteObject != null) onCompleteObject(null);
	}
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	// the tween list, emptied when the engine was reset (its hidden object is gone)
	static List<LTDescr> list()
	{
		if (runner == null)
		{
			tweens.Clear();
			bool pm = EngineHost.PrefabMode;
			EngineHost.PrefabMode = false;
			runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
			EngineHost.PrefabMode = pm;
		}
		return tweens;
	}

	static LTDescr add(GameObject go, LTDescr.Kind kind, Vector3 to, float time)
	{
		var d = new LTDescr(go, kind, time) { to = to };
		list().Add(d);
		return d;
	}

	public static LTDescr move(GameObject go, Vector3 to, float time) { return add(go, LTDescr.Kind.Move, to, time); }
	public static LTDescr move(GameObject go, Transform to, float time) { LTDescr d = add(go, LTDescr.Kind.Move, to.position, time); d.target = to; return d; }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return add(go, LTDescr.Kind.MoveLocal, to, time); }
	public static LTDescr moveSpline(GameObject go, Vector3[] to, float time)
	{
		LTDescr d = add(go, LTDescr.Kind.MoveSpline, to[to.Length - 2], time);
		d.spline = new LTSpline(to);
		return d;
	}
	public static LTDescr rotate(GameObject go, Vector3 to, float time) { return add(go, LTDescr.Kind.Rotate, to, time); }
	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) { return add(go, LTDescr.Kind.RotateLocal, to, time); }
	public static LTDescr scale(GameObject go, Vector3 to, float time) { return add(go, LTDescr.Kind.Scale, to, time); }

	public static void cancel(GameObject go) { foreach (LTDescr d in list()) if (d.go == go) d.done = true; }
	public static void cancel(int id) { foreach (LTDescr d in list()) if (d.id == id) d.done = true; }

	public static bool isTweening(GameObject go)
	{
		foreach (LTDescr d in list()) if (!d.done && d.go == go) return true;
		return false;
	}

	void Update()
	{
		if (this != runner) return;
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.done) continue;
			if (d.go == null) { d.done = true; continue; }
			if (d.step(Time.deltaTime)) { d.done = true; d.complete(); }
		}
		tweens.RemoveAll(d => d.done);
	}
}
