using UnityEngine;

/// <summary>
/// Holds a playerLocation transform for the scene; it has no behaviour of its own.
/// </summary>
public class Winda : MonoBehaviour {

    public Transform playerLocation;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
