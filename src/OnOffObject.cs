/*
 * Shows exactly one of two objects: onObject when on, offObject otherwise.
 */
using UnityEngine;

public class OnOffObject : MonoBehaviour {
	public GameObject onObject;
	public GameObject offObject;

	public void setTurned (bool onn) {
		onObject.SetActive (onn);
		offObject.SetActive (!onn);
	}
}
