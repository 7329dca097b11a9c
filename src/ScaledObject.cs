using UnityEngine;
using DG.Tweening;

//scales object back and forth between min and max scale
public class ScaledObject : MonoBehaviour {

    protected Vector3 startScale;
    protected Vector3 destScale;
    protected float scaleTime;

    public Vector3 minScale = new Vector3(0.9f, 0.9f, 1f);
    public Vector3 maxScale = new Vector3(1.2f, 1.2f, 1f);
    public float scaleSpeed=1f;
    public bool randomStart = false;

    public bool scaling=true;

    protected bool up = true;

	// Use this for initialization
	void Start () {
        startScale = minScale;
        destScale = maxScale;
        up = true;

        if(randomStart)
        {
            // Random start picks a point of the first swing between min and max scale, so several
            // copies do not pulse in step.
            scaleTime = Random.value;
            transform.localScale = startScale + (destScale - startScale) * scaleTime;
        }
        else
        {
            transform.localScale = startScale;
        }
    }

    /// <summary>
    /// scaleTime runs 0 to 1 per half-cycle, so one swing lasts 1/scaleSpeed seconds, after which
    /// the direction flips and the time resets.
    /// </summary>
    protected void handleScaling()
    {
        if (scaling)
        {
            scaleTime += Time.deltaTime * scaleSpeed;

            // Lerp clamps at 1, so an overshooting frame still lands exactly on destScale.
            transform.localScale = Vector3.Lerp(startScale, destScale, scaleTime);

            if (scaleTime >= 1)
            {
                up = !up;

                if (up)
                {
                    startScale = minScale;
                    destScale = maxScale;
                }
                else
                {
                    startScale = maxScale;
                    destScale = minScale;
                }

                scaleTime = 0;
            }
        }
    }
	
    public void setScaling(bool s)
    {
        scaling = s;
    }

	// Update is called once per frame
	void Update () {
        handleScaling();
    }

    
}
