/*
 * Each time it is shown, the help screen activates one of its words in turn and plays the help
 * sound after a short delay.
 */
using UnityEngine;
using System.Collections;

public class PrincessHelpScreen : GameScreen {

	public GameObject[] innerWords;
	protected int wordIndex;

	public override void show () {
		base.show();
		for(int a=0;a<innerWords.Length;a++){
			// Only the word at wordIndex is active. With 3 words, successive shows display 0, 1,
			// 2, 0.
			innerWords[a].SetActive(a==wordIndex);
		}
		// The wrap divides by innerWords.Length, so the array must not be empty.
		wordIndex=(wordIndex+1)%innerWords.Length;

		StartCoroutine(scheduledPlayHelp(0.3f));
	}

	private IEnumerator scheduledPlayHelp(float t){
		yield return new WaitForSeconds(t);
		SoundEngine.getInstance().playUIClip(UIClipType.HELP);
	}

}
