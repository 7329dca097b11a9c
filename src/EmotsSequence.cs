using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class EmotsSequence : GameScreen
{
	public List<CloudObject> emots;

	public float showTimeout;
	protected float nextShowTimeout;
	protected bool skipped;

	protected OnBoolActionDone completedListener;

	public Transform firstPosition;

	protected List<CloudObject> spawned;
	public bool guiSequence;

	public override void show()
	{
		base.show();
		skipped = false;
		// Each cloud waits its own timeout after the one before it. With 0.3 s each, they appear
		// at 0.3, 0.6, 0.9 s.
		float currTimeout = 0;
		Vector3 currPos = firstPosition.position;

		// Clones of an earlier show are destroyed before new ones are made.
		if (spawned != null)
			for (int i = 0; i < spawned.Count; i++)
				Destroy(spawned[i].gameObject);
		spawned = new List<CloudObject>();

		for (int i = 0; i < emots.Count; i++)
		{
			currTimeout += emots[i].getShowTimeout();
			StartCoroutine(scheduledShowEmot(emots[i], currPos, currTimeout));
			// Each item's position is offset from the previous one by that item's nextObjectLoc.
			currPos += emots[i].nextObjectLoc.localPosition;
		}
	}

	public void setCompletiotionListener(OnBoolActionDone dn)
	{
		completedListener = dn;
	}

	protected IEnumerator scheduledShowEmot(CloudObject obj, Vector3 pos, float t)
	{
		yield return new WaitForSeconds(t);
		// A skipped sequence still lets pending coroutines finish, but they spawn nothing.
		if (!skipped)
		{
			// Clones are made each show and only hidden in hide; the next show destroys them.
			GameObject clone = Instantiate(obj.gameObject, pos, Quaternion.identity) as GameObject;
			if (guiSequence)
			{
				// GUI sequences must render on the GUI layer, or the GUI camera will not see the
				// clones.
				GameEngine.SetLayerRecursively(clone, GUIController.GUI_LAYER);
			}

			CloudObject cloudClone = clone.GetComponent<CloudObject>();
			cloudClone.transform.parent = transform;
			cloudClone.show();

			spawned.Add(cloudClone);
		}
	}

	public override void hide()
	{
		base.hide();
		Debug.Log("Hiding emots sequence " + Time.time + " " + spawned.Count);
		for (int i = 0; i < spawned.Count; i++)
		{
			spawned[i].hide();
		}
	}
}
