/*
 * Plays a timed series of intro cards from Update, one at a time. Each card's show and hide times
 * are measured from the moment this screen was shown. After the last card, the screen waits for
 * that card's hide time plus 0.3 s, clears the story label, and reports completion to the engine
 * once.
 */
using UnityEngine;
using GameToolkit.Localization;

public class IntroScreen : GameScreen
{
	public IntroCard[] cards;

	protected int currentCardIndex;
	protected float showTime;
	protected float hideTime;

	public LocalizedEZGUILabel storyLabel;

	protected bool ended;

	public override void show()
	{
		base.show();
		currentCardIndex = 0;
		showTime = Time.time;
		ended = false;

		// Example: a last card with hideTime 2.3 makes the sequence end 2.6 s after show. An empty
		// cards array throws here.
		hideTime = cards[cards.Length - 1].hideTime + .3f;
	}

	void Update()
	{
		handleInnerAnim();
	}

	protected virtual void handleInnerAnim()
	{
		if (isVisible())
		{
			if (currentCardIndex < cards.Length) // do the anim
			{
				if (!cards[currentCardIndex].isVisible())
				{
					// Times count from the show, not from the previous card, so later cards need
					// later times; otherwise they appear at once.
					if (Time.time - showTime >= cards[currentCardIndex].showTime)
					{	
						cards[currentCardIndex].show();
						
						if (storyLabel != null)
						{
							storyLabel.setLocalizedText(cards[currentCardIndex].content.Value);
						}
					}
				}
				else
				{
					if (Time.time - showTime >= cards[currentCardIndex].hideTime)
					{
						cards[currentCardIndex].hide();
						currentCardIndex++;
					}				
				}
			}
			else // hide everything
			{
				if (Time.time - showTime >= hideTime && !ended)
				{
					if (storyLabel != null)
					{
						storyLabel.setLocalizedText(string.Empty);
					}

					ended = true;
					GameEngine.instance.handleIntroDone(false);
				}
			}
		}
	}
}
