/*
 * Moves an object in a straight line, one move at a time. move sets a start and destination, picks
 * a diagonal CellDirection and sets a progress rate. Update then lerps the object by moveTime from
 * 0 to 1 and calls the finish handler when it arrives. moveTime starts at 1, so a fresh object
 * counts as not moving.
 */
using UnityEngine;

public class MovableObject : MonoBehaviour, Movable {
	
	public float moveSpeed=0.1f;
	
	protected float moveTime=1;
	
	protected Vector3 destPosition;
	
	protected Vector3 startPosition;
	
	protected bool alive=true;
	
	protected CellDirection currentMoveDirection;
	
	protected float currentMoveSpeed;
	
	protected ActionDone moveFinished;
	

	public virtual void init(){
		alive = true;
	}

	
	public bool isAlive(){
		return alive;
	}
	
	public virtual void setDead(){
		alive = false;
	}
	
	
	public void setMoveFinishedHandler(ActionDone moveF){
		moveFinished= moveF;
	}
	
	public virtual bool isMoving(){
		return moveTime<1;
	}
	
	public virtual void move(Vector3 position, float speed){
		destPosition = position;
		startPosition = transform.position;
		CellDirection newDir;
		// Equal y with a different x counts as TOP. Equal x keeps the previous direction.
		if(destPosition.x>startPosition.x){
			if(destPosition.y<startPosition.y){
				newDir = CellDirection.BOTTOM_RIGHT;
			}else{
				newDir = CellDirection.TOP_RIGHT;			
			}
		}else if(destPosition.x<startPosition.x){
			if(destPosition.y<startPosition.y){
				newDir = CellDirection.BOTTOM_LEFT;
			}else{
				newDir = CellDirection.TOP_LEFT;			
			}
		}else{
			newDir = currentMoveDirection;
		}
		
		applyDirection(newDir);
		
		
		moveTime = 0;
		float dist = Vector3.Distance(startPosition, destPosition);
		if(dist!=0){
			// The rate is progress per second, so a move lasts dist/speed seconds: a distance of 2
			// at speed 0.1 takes 20 seconds. A zero-length move finishes in 1 second.
			currentMoveSpeed = speed/dist;
		}else{
			currentMoveSpeed = 1f;
		}
	}
	
	
	protected virtual void applyDirection(CellDirection dir){
		currentMoveDirection =dir;
	}
	

	protected virtual void handleMove(){
		if(moveTime<1){
			moveTime+=Time.deltaTime*currentMoveSpeed;
			// Vector3.Lerp clamps moveTime at 1, so an overshooting frame lands exactly on the
			// destination, and the handler fires only in that frame.
			this.transform.position =  Vector3.Lerp(startPosition, destPosition, moveTime);
			if(moveTime>=1 && moveFinished!=null){
				moveFinished();
			}
		}
	}
	
	protected virtual void Update () {
		handleMove();
	}
}
