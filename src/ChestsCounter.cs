/*
 * Shows a "+N" chest count and pulses an inner object between scale 1 and 1.2 while visible; a
 * count of zero or less hides it.
 */
using UnityEngine;

public class ChestsCounter : GameScreen
{
	public SpriteText chests;

	protected GameScreen scr;

	private bool scaleUp;

	public GameObject innerScaller;

	private LTDescr desc;

	protected Vector3 destScale = new Vector3(1.2f,1.2f,1f);
	protected Vector3 smallScale = new Vector3(1f,1f,1f);
	protected float scaleTime = 0.5f;

	public void setChests(int ch,GameScreen end)
	{
		scr = end;
		if(ch > 0)
		{
			chests.Text = "+" + ch;

			show();

			// Cancelling the previous tween keeps two pulse loops from running at once.
			cancelDesc();

			desc = LeanTween.scale(innerScaller,destScale,scaleTime);
			scaleUp = true;
			desc.setOnComplete(scaleDone);
		}
		else
			hide();
	}

	public override void hide()
	{
		base.hide();
	}

	protected void cancelDesc()
	{
		if(desc != null)
		{
			LeanTween.cancel(desc.id);
			desc = null;
		}
	}

	public void updateChests(int ch)
	{
		if(ch > 0)
		{
			chests.Text = "+" + ch;
		}
		else
		{
			hide();
		}
	}

	/// <summary>
	/// Each finished tween flips direction and starts the next one, so the pulse loops until the
	/// screen is hidden.
	/// </summary>
	protected void scaleDone()
	{
		if(!isVisible())
			return;

		scaleUp = !scaleUp;

		Vector3 dest = scaleUp ? destScale : smallScale;

		desc = LeanTween.scale(innerScaller,dest,scaleTime);
		desc.setOnComplete(scaleDone);
	}
}
