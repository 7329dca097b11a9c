/*
 * Contract for objects with alive state, moved to a point at a speed.
 */
using UnityEngine;

public interface Movable
{
	void init();
	bool isAlive();
	void setDead();
	void setMoveFinishedHandler(ActionDone moveF);
	bool isMoving();
	void move(Vector3 position, float speed);
}
