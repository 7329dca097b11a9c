/*
 * Shows a list of talk clouds one after another from Update, each after its own showTimeout,
 * hiding the previous one. After the last cloud appears, a coroutine waits for that cloud's
 * getShowTime, then hides it and this screen and tells the done handler. skip does the same at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class TalkSequence : GameScreen
{
	public List<TalkCloud> clouds;

	protected int currentCloud;
	protected bool skipped;
	protected float lastShowTime;
	public TalkCloudDoneHandler talkDoneHandler;

	public override void show()
	{
		base.show();
		skipped = false;
		currentCloud = 0;
		lastShowTime = Time.time;
	}

	void Update()
	{
		handleSequences();
	}
	
	protected void handleSequences()
	{
		if (isVisible() && currentCloud < clouds.Count)
		{
			if (Time.time - lastShowTime >= clouds[currentCloud].showTimeout)
			{
				int prev = currentCloud - 1;
				if (prev >= 0)
				{
					clouds[prev].hide();
				}
				
				clouds[currentCloud].show();
				lastShowTime = Time.time;
				currentCloud++;

				if (currentCloud == clouds.Count) // we ar showing the last one so hide the of
				{
					TalkCloud cld = clouds[clouds.Count - 1];
					// Example: the last cloud's sequences total 3 s, so it closes 5 s after it
					// appears, if this screen is still visible then.
					StartCoroutine(scheduledHideCloud(cld, cld.getShowTime()));
				}
			}
		}
	}

	public void skip()
	{
		if (isVisible())
		{
			int prev = currentCloud - 1;
			if (prev >= 0)
			{
				clouds[prev].hide();
			}

			if (talkDoneHandler != null)
			{
				talkDoneHandler.handleTalkDone();
			}

			hide();
		}
	}

	protected IEnumerator scheduledHideCloud(TalkCloud cl, float t)
	{
		yield return new WaitForSeconds(t);
		// After a skip the screen is hidden, so this check stops the delayed close from hiding and
		// notifying a second time.
		if (isVisible())
		{
			cl.hide();
			hide();

			if (talkDoneHandler != null)
			{
				talkDoneHandler.handleTalkDone();
			}
		}
	}
}
