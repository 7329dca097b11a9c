/*
 * A speech cloud. On show it spawns its animated background from backPrefab. From Update it then
 * shows each emots sequence in turn, moving each under the background's parentSeqs. Each sequence
 * waits its own showTimeout after the previous one appeared, and the previous one is hidden as the
 * next is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalkCloud : GameScreen
{
	public List<EmotsSequence> sequences;
	protected int currentSequence;
	protected float lastShowTime;
	public Transform location;
	public float showTimeout;
	public GameObject backPrefab;
	public Transform model;
	public Transform firstLoc;
	protected AnimatedCloud cloud;
	public bool leftSide = true;

	public override void show()
	{
		initBack();
		base.show();
		currentSequence = 0;
		lastShowTime = Time.time;
	}

	public override void hide ()
	{
		// cloud is set in show, so hide needs show to have run first.
		cloud.hide();
		base.hide();
	}

	protected void initBack()
	{
		GameObject newCloud = Instantiate(backPrefab, transform.position, Quaternion.identity) as GameObject;

		newCloud.transform.parent = model;
		if (!leftSide)
			model.localScale = new Vector3(-1, 1, 1);

		cloud = newCloud.GetComponent<AnimatedCloud>();
		cloud.show();
	}

	void Update()
	{
		handleSequences();
	}

	public float getShowTime()
	{
		float total = 0;

		for (int i = 0; i < sequences.Count; i++)
		{
			total += sequences[i].showTimeout;
		}

		// Adds 2 s for the last sequence to stay up. Timeouts of 1 and 1.5 give 4.5 s in all.
		total += 2;

		return total;
	}

	protected void handleSequences()
	{
		if (isVisible() && currentSequence < sequences.Count)
		{
			if (Time.time - lastShowTime >= sequences[currentSequence].showTimeout)
			{
				int prev = currentSequence - 1;
				if (prev >= 0)
				{
					sequences[prev].hide();
				}

				Debug.Log("Showing seg " + Time.time);
				sequences[currentSequence].transform.parent = cloud.parentSeqs;
				sequences[currentSequence].show();
				lastShowTime = Time.time;
				currentSequence++;
			}
		}
	}
}
