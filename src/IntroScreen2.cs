/*
 * Runs the same card sequence as the base intro, but each card's arrival also slides
 * innerContainer to bring that card into focus. Completion tells the engine whether this is the
 * outro.
 */
using UnityEngine;

public class IntroScreen2 : IntroScreen
{
	public GameObject innerContainer;

	public bool isOutro;

	protected override void handleInnerAnim()
	{
		if (isVisible())
		{
			if (currentCardIndex < cards.Length) // do the anim
			{
				if (!cards[currentCardIndex].isVisible())
				{
					if (Time.time - showTime >= cards[currentCardIndex].showTime)
					{	
						cards[currentCardIndex].show();
						// Moving the container to minus the card's local position over focusTime
						// puts the card at the container parent's origin. A card at (4,0,0)
						// arrives there once the container reaches (-4,0,0).
						LeanTween.moveLocal(innerContainer, -cards[currentCardIndex].transform.localPosition, cards[currentCardIndex].focusTime);
						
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
					GameEngine.instance.handleIntroDone(isOutro);
				}
			}
		}
	}
}
