using UnityEngine;

/// <summary>
/// Moves Time.timeScale towards a target at a steady rate, counted in unscaled time so a slow
/// motion does not slow its own recovery.
/// </summary>
public class TimeScaller : MonoBehaviour {

	protected float target = 1f;
	protected float rate;
	protected bool changing;

	/// <summary>
	/// The whole change from the current scale to target takes time seconds (0 = at once).
	/// </summary>
	public void changeTimeScale(float target, float time) {
		this.target = target;
		if (time <= 0) {
			Time.timeScale = target;
			changing = false;
			return;
		}
		rate = Mathf.Abs(target - Time.timeScale) / time;
		changing = true;
	}

	void Update() {
		if (!changing) {
			return;
		}
		float step = rate * Time.unscaledDeltaTime;
		float diff = target - Time.timeScale;
		if (Mathf.Abs(diff) <= step) {
			Time.timeScale = target;
			changing = false;
		} else {
			Time.timeScale += Mathf.Sign(diff) * step;
		}
	}
}
