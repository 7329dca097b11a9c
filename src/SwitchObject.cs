using UnityEngine;

/// <summary>
/// A hint or badge that is switched on by show and switched off again by hide or by the next tap
/// after it appeared. Its screen polls handleSwitch while it is active.
/// </summary>
public class SwitchObject : MonoBehaviour {

	protected bool armed;

	public void show() {
		armed = false;
		gameObject.SetActive(true);
	}

	public void hide() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The first poll after show only arms the switch, so the tap that opened the screen does not
	/// close the hint at once.
	/// </summary>
	public void handleSwitch() {
		if (armed && Input.GetMouseButtonDown(0)) {
			hide();
		}
		armed = true;
	}
}
