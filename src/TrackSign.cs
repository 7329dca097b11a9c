/*
 * Places a GUI sign above the nearest tracked object that lies below the player. An owner screen
 * adds and removes the tracked transforms. While that owner is visible, Update picks the nearest
 * candidate again each frame, moves the sign there, and shows or hides it. The item's x is clamped
 * to the follow camera's bounds, then the point is projected to the screen and back through the
 * GUI camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackSign : GameScreen
{
	protected Vector3 destPos;
	protected List<Transform> trackedTransforms;
	protected Transform plTransform;
	protected GameScreen owner;
	protected float initialYPos;

	public float trackSpeed = 5.0f;
	protected float placeDelta = 0.5f;

	void Awake()
	{
		trackedTransforms = new List<Transform>();
		// This starting height is the lowest the sign is ever placed.
		initialYPos = transform.position.y;
	}
	
	public void addTrackedTransform(Transform tr, Transform player, GameScreen own)
	{
		trackedTransforms.Add(tr);
		plTransform = player;
		// immed is true so the sign jumps straight to the first target instead of starting from an
		// earlier spot.
		handleTracking(true);
		owner = own;
	}

	public void removeTrackedTransform(Transform tr)
	{
		if (trackedTransforms.Contains(tr))
			trackedTransforms.Remove(tr);

		if (!handleTracking())
			hide();
	}

	protected bool handleTracking(bool immed = false)
	{
		float currDist = float.PositiveInfinity;
		Transform nearest = null;

		for (int i = 0; i < trackedTransforms.Count; i++)
		{
			if (trackedTransforms[i] != null && trackedTransforms[i].gameObject.activeInHierarchy)
			{
				// Only items lower than the player count. Destroyed or inactive entries are
				// skipped, and on a tie the earlier entry wins.
				if (trackedTransforms[i].position.y < plTransform.position.y) // it should be under us
				{
					float d = Vector3.Distance(trackedTransforms[i].position, plTransform.position);
					if (d < currDist)
					{
						nearest = trackedTransforms[i];
						currDist = d;
					}
				}
			}
		}

		if (nearest != null)
		{
			Vector3 pos = getSignPos(nearest.position);
			goToPos(pos, immed);

			if (!isVisible())
				show();
      
			return true;
		}
		else
		{
            if (isVisible())
                hide();
			return false;
		}
	}

	protected Vector3 getSignPos(Vector3 itempos)
	{
		float itemPosLimitedX = itempos.x;

		if (itemPosLimitedX < GameEngine.instance.followCamera.topLeft.position.x)
			itemPosLimitedX = GameEngine.instance.followCamera.topLeft.position.x;
		else if (itemPosLimitedX > GameEngine.instance.followCamera.bottomRight.position.x)
			itemPosLimitedX = GameEngine.instance.followCamera.bottomRight.position.x;

		itempos = new Vector3(itemPosLimitedX, itempos.y, itempos.z);

		Vector3 screenPos = GameEngine.instance.followCamera.cameras[0].WorldToScreenPoint (itempos);
		Vector3 signPos = GameEngine.instance.guiController.guiCamera.ScreenToWorldPoint(screenPos);

		// The sign is raised by placeDelta but never placed below the starting height. With a
		// starting y of 2, a computed 1.2 becomes 2.
		float finalY = signPos.y + placeDelta;
		if (finalY < initialYPos)
			finalY = initialYPos;

		signPos = new Vector3 (signPos.x, finalY, transform.position.z);

		return signPos;
	}

	public void goToPos(Vector3 position, bool immediate)
	{
        if (immediate)
			transform.position = position;

		// While visible, Update copies destPos straight into the position each frame, so the
		// non-immediate path takes effect on the next frame.
		destPos = position;
	}

	void Update()
	{
		if (owner != null && owner.isVisible())
		{
			handleTracking();
			if (isVisible())
			{
				transform.position = destPos;
			}
		}
	}
}
