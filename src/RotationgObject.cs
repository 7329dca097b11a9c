using UnityEngine;

public class RotationgObject : MonoBehaviour {

	public  float currentSpeed;

    public float rotateSpeed=720f;

    public bool rotating = true;

    /// <summary>
    /// Spin speed is rotateSpeed scaled by fact; currentSpeed stays 0 until this is called, so the
    /// object does not turn.
    /// </summary>
    public void setInitSpeed(float fact)
    {
        currentSpeed = rotateSpeed*fact;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (rotating)
        {
            // Degrees per second around Z, independent of frame rate.
            transform.Rotate(0, 0, currentSpeed * Time.deltaTime);
        }
	}
}
