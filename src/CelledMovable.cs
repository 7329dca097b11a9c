/*
 * A movable object that keeps a cell reference set by callers. It moves toward a cell's x and y
 * while keeping its own z, at the speed from getCurrentSpeed.
 */
using UnityEngine;

public class CelledMovable : MovableObject {
	
	protected Cell currentCell;
	
	public  Cell getCurrentCell(){
		return currentCell;
	}
	
	public void setCurrentCell(Cell cl){
		
		// Only records the cell; it does not move the object.
		currentCell = cl;
	}
	
	
	public virtual void moveToCell(Cell cl, CellDirection dir){
		move(new Vector3(cl.transform.position.x, cl.transform.position.y, transform.position.z), getCurrentSpeed());
	}
	
	protected virtual float getCurrentSpeed(){
		return moveSpeed;
	}


}
