/*
 * Runs the continue-screen countdown. After a 0.3 s delay the bar drains from 1 to 0, and then the
 * end screen is told to close the continue option. pause stops the countdown.
 */
using UnityEngine;

public class ContinueScreen : GameScreen
{
	protected float currentShowTime;
	public MaskedBar progress;

	protected float decreaseSpeed = 0.2f;

	protected float showTime;

	protected bool decreasing;

	protected bool paused;

	public GameObject [] videoObj;

	public override void show()
	{
		base.show();

		decreasing = false;
		showTime = Time.time;

		Debug.Log("Showinf cont " + Time.time);

		setNoAds();
	}

	public void setNoAds()
	{
		for(int i=0;i<videoObj.Length;i++)
			videoObj [i].SetActive(GameEngine.instance.playerVals.adsRemoved == false);

		// Reset happens only while visible; calling it again restarts the countdown and lifts a
		// pause.
		if (isVisible()) 
		{
			decreasing = false;
			currentShowTime = 1f;

			progress.setFactor (currentShowTime);

			paused = false;
		}
	}

	public void pause()
	{
		decreasing = false;
		paused = true;
	}

	protected void Update()
	{
		if(isVisible() && !paused)
		{
			if(decreasing)
			{
				// At 0.2 per second a full bar empties in 5 seconds.
				currentShowTime -= Time.deltaTime * decreaseSpeed;
				progress.setFactor(currentShowTime);

				if(currentShowTime <= 0f)
				{
					GameEngine.instance.guiController.endScreen.hideContinueInner();
				}
			}
			else
			{
				if(Time.time - showTime >= 0.3f)
				{
					decreasing = true;
				}
			}
		}
	}
}
