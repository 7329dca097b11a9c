using UnityEngine;

/// <summary>
/// A line on the world map between two locations: full when both ends are reachable, dotted
/// otherwise, with an optional style mark per SpecialLine.
/// </summary>
public class MapLine : MonoBehaviour {

	// Unit-length pieces centred on this object, stretched along x to the line's length.
	public Transform full;
	public Transform dotted;
	// Indexed by SpecialLine; entries may be null.
	public GameObject[] specials;

	public void place(Vector3 start, Vector3 dest, bool active, SpecialLine spec) {
		Vector3 d = dest - start;
		transform.position = (start + dest) * 0.5f;
		transform.rotation = Quaternion.Euler(0, 0, (float)(System.Math.Atan2(d.y, d.x) * 180 / System.Math.PI));
		float len = Mathf.Sqrt(d.x * d.x + d.y * d.y);
		full.localScale = new Vector3(len, full.localScale.y, full.localScale.z);
		dotted.localScale = new Vector3(len, dotted.localScale.y, dotted.localScale.z);
		full.gameObject.SetActive(active);
		dotted.gameObject.SetActive(!active);
		for (int i = 0; i < specials.Length; i++) {
			if (specials[i] != null) {
				specials[i].SetActive(i == (int)spec);
			}
		}
	}

	public void clear() {
		full.gameObject.SetActive(false);
		dotted.gameObject.SetActive(false);
		for (int i = 0; i < specials.Length; i++) {
			if (specials[i] != null) {
				specials[i].SetActive(false);
			}
		}
	}
}
