/*
 * Moves an enemy back and forth along cell positions by chaining LeanTween moves whose completion
 * callback picks the next waypoint. It destroys the enemy once it rises more than one unit above
 * the camera's top-left marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaveEnemy : MonoBehaviour
{
	public float moveTime = 0.5f;

	protected Vector3 enemyDelta = new Vector3(0f,0f,-0.1f);

	protected List<Vector3> waypoints;
	protected int destWayPoint = 1;
	protected bool moveForward = true;

	protected Transform cameraTopL;
	protected float currentMoveTime;

	protected LTDescr desc;

	public void init(List<Cell> dests,Transform topLeft)
	{
		Debug.Log("STARTING ENEMY!!!!");
		cameraTopL = topLeft;

		this.waypoints = new List<Vector3>();

		// A higher speed factor shortens each hop, e.g. 0.5 / 2 = 0.25 s.
		currentMoveTime = moveTime / GameEngine.instance.getCurrentEnvironment().getSpeedEnemyFactor();

		for(int i = 0; i < dests.Count; i++)
		{
			this.waypoints.Add(dests[i].transform.position + enemyDelta);
		}

		// Start index is between 0 and Count-2 (capped, since Random.value can return 1), so a
		// next waypoint exists whenever there are at least two.
		destWayPoint = Mathf.Min((int)(Random.value * (dests.Count - 1)), Mathf.Max(dests.Count - 2, 0));

		transform.position = waypoints[destWayPoint];

		if(waypoints.Count > 1)
		{
			destWayPoint ++;
			desc = LeanTween.move(this.gameObject,waypoints[destWayPoint],currentMoveTime);
			desc.setOnComplete(onMoveDone);
		}
	}

	/// <summary>
	/// Ping-pongs: it turns back at the last waypoint and turns forward at index 0, so with three
	/// waypoints the targets run 1, 2, 1, 0, 1, and so on.
	/// </summary>
	protected void onMoveDone()
	{
		if(moveForward)
		{
			if(destWayPoint == waypoints.Count - 1)
			{
				moveForward = false;
				destWayPoint --;
			}
			else
				destWayPoint ++;
		}
		else
		{
			if(destWayPoint == 0)
			{
				moveForward = true;
				destWayPoint ++;
			}
			else
				destWayPoint --;
		}
	
		desc = LeanTween.move(this.gameObject,waypoints[destWayPoint],currentMoveTime);
		desc.setOnComplete(onMoveDone);
	}

	protected void Update()
	{
		if(transform.position.y > cameraTopL.position.y + 1f)
		{
			// The tween is cancelled first so its callback cannot start a new move on the
			// destroyed object.
			if(desc != null)
			{
				LeanTween.cancel(desc.id);
				desc = null;
			}

			Destroy(this.gameObject);
		}
	}
}
