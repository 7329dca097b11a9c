/*
 * Scrolls the main texture of each listed renderer along scrollDir every frame, but only between
 * start() and stop(); it begins stopped.
 */
using UnityEngine;

public class ScrolledRenderer : MonoBehaviour {

    public float wavingSpeed = 1;
    public float size = 1;
    public bool modifyTexture = true;

    protected float animateTime;

    public Renderer[] renderers;

    public Vector2 scrollDir = new Vector2(0, 1);

    protected bool animating = false;

    public void animate()
    {
        if (wavingSpeed != 0 && animating)
        {
            animateTime += Time.deltaTime * wavingSpeed;

            // Wraps the time into 0..1, so the offset stays within one texture repeat.
            if (animateTime > 1f)
            {
                animateTime -= 1f;
            }

            foreach (Renderer r in renderers)
            {
                // Renderer.material gives each renderer its own material instance, so shared
                // materials are left unchanged.
                r.material.SetTextureOffset("_MainTex", scrollDir * animateTime);
            }
        }
    }

    public void stop()
    {
        animating = false;
    }

    public void start()
    {        
        animating = true;
    }

    // Update is called once per frame
    void Update()
    {
        animate();
    }
}
