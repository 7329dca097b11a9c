// Stands in for EZ GUI's EZAnimation, PunchScale and PunchRotation: a punch swings the object's scale or rotation
// out by the magnitude and back over the duration (scaled time), calling the start and end delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	public delegate void CompletionDelegate(EZAnimation anim);

	GameObject sub;
	float duration, delay, passed;
	bool started, stopped;
	CompletionDelegate startDel, endDel;
	protected Vector3 magnitude;

	public void Start(GameObject sub, Vector3 mag, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		this.sub = sub; magnitude = mag; duration = dur; this.delay = delay; this.startDel = startDel; endDel = del;
		EZAnimator.add(this);
	}

	protected abstract void begin(Transform t);
	protected abstract void apply(Transform t, float amount);

	// false once finished
	internal bool step(float dt)
	{
		if (sub == null || stopped) return false;
		passed += dt;
		if (passed < delay) return true;
		if (!started)
		{
			// a punch of the same kind already on the object ends first, so the rest value is not lost
			foreach (EZAnimation a in EZAnimator.running())
				if (a != this && a.started && !a.stopped && a.sub == sub && a.GetType() == GetType()) { a.apply(sub.transform, 0f); a.stopped = true; }
			started = true; begin(sub.transform); if (startDel != null) startDel(this);
		}
		float t = duration <= 0 ? 1f : Mathf.Clamp01((passed - delay) / duration);
		apply(sub.transform, (float)System.Math.Sin(t * System.Math.PI * 2) * (1f - t));
		if (t < 1f) return true;
		apply(sub.transform, 0f);
		if (endDel != null) endDel(this);
		return false;
	}
}

public class PunchScale : EZAnimation
{
	Vector3 start;
	protected override void begin(Transform t) { start = t.localScale; }
	protected override void apply(Transform t, float amount) { t.localScale = start + magnitude * amount; }
}

public class PunchRotation : EZAnimation
{
	Quaternion start;
	protected override void begin(Transform t) { start = t.localRotation; }
	protected override void apply(Transform t, float amount) { t.localRotation = start * Quaternion.Euler(magnitude * amount); }
}

// hidden object that runs the animations each frame
internal class EZAnimator : MonoBehaviour
{
	static EZAnimator runner;
	static readonly List<EZAnimation> anims = new List<EZAnimation>();

	internal static void add(EZAnimation a)
	{
		if (runner == null)
		{
			anims.Clear();
			bool pm = EngineHost.PrefabMode;
			EngineHost.PrefabMode = false;
			runner = new GameObject("~EZAnimator").AddComponent<EZAnimator>();
			EngineHost.PrefabMode = pm;
		}
		anims.Add(a);
	}

	internal static EZAnimation[] running() { return anims.ToArray(); }

	void Update()
	{
		if (this != runner) return;
		foreach (EZAnimation a in anims.ToArray())
			if (!a.step(Time.deltaTime)) anims.Remove(a);
	}
}
