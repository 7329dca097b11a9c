/*
 * A value bar for remaining time. It fades in a red overlay as the value drops and moves a
 * particle emitter along the bar. The overlay and emitter colour change only below 0.5, and the
 * emitter plays only for values above 0 and below 0.95.
 */
using UnityEngine;

public class TimeBar : ValueBar
{
	public PackedSprite fullBar;
	public PackedSprite redBar;
	public PackedSprite whiteBar;
	protected float fullWidth;

	public Color emitterColor;
	public Color destEmitterColor;
	public ParticleSystem emitter;
	protected Color trans = new Color(1, 1, 1, 0);

	public UIPanel whitePanel;

	void Awake()
	{
		fullWidth = fullBar.width;
	}

	protected void updateOpacity(float val)
	{
		if (redBar != null)
		{
			if (val < 0.5F)
			{
				// The factor goes from 0 at value 0.3 to 1 at value 0.5. Value 0.4 gives 0.5,
				// which is half transparent. At or below 0.3 the red bar is fully white and the
				// emitter uses destEmitterColor.
				float factor = Mathf.Clamp01( 5f * val - 1.5f );

				Color cl = Color.Lerp(Color.white, trans, factor);
				redBar.SetColor(cl);

				cl = Color.Lerp(destEmitterColor, emitterColor, factor);
				if (emitter != null)
					emitter.startColor = cl;
			}
			else
			{
                if (emitter != null)
                    emitter.startColor = emitterColor;
                redBar.SetColor(trans);
			}
		}
	}

	public void punch()
	{
		// Forces the white flash onto the masked GUI layer before it animates in.
		whitePanel.gameObject.layer = GUIController.GUI_MASKED;
		whitePanel.BringIn();
	}

	public override void updateStripe(float value)
	{
		base.updateStripe(value);
		updateOpacity(value);
		updateEmitter(value);
	}

    protected void updateEmitter(float value)
    {
        if (emitter == null)
            return;

        if (value < .95 && value > 0)
        {
            if(emitter.isStopped)
                emitter.Play();

            // The emitter sits at the same fraction between minPosition and maxPosition as the
            // mask, but in world space.
            emitter.transform.position = Vector3.Lerp(minPosition.position, maxPosition.position, value);
        }
        else
        {
            if (!emitter.isStopped)
                emitter.Stop();
        }
	}
}
