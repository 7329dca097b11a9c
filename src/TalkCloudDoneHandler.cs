/*
 * Passes a talk-finished event with its configured warning type on to the engine.
 */
using UnityEngine;

public class TalkCloudDoneHandler : MonoBehaviour
{
	public WarningType warning;

	public virtual void handleTalkDone()
	{
		GameEngine.instance.handleTalkDone(warning);
	}
}
