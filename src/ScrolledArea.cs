/*
 * Scrolls a separate scrolledTransform by dragging on a given physics layer, clamped between two
 * bounds. A press that hits the layer starts a drag. While the drag lasts and still hits the
 * layer, the transform follows and the view is updated to the focused building. A release, or
 * leaving the layer, ends the drag and focuses the nearest building.
 */
using UnityEngine;

public class ScrolledArea : MonoBehaviour {
	public Vector3 minPos;
	public Vector3 maxPos;
	public int scrollLayer=21;
	public float scrollFactor=2;
	protected Camera guiCamera;
	protected int touchScrollMask;
	protected float startPX;
	protected float startListX;
	private float xdiff;
	public bool vertical;
	public Transform scrolledTransform;
	protected bool scrolling;

	// Use this for initialization
	void Start () {
		// With the default scrollLayer 21, the mask is 1<<21, so raycasts only hit colliders on
		// that layer.
		touchScrollMask=1<<scrollLayer;
		guiCamera=GameEngine.instance.guiController.guiCamera;
	}

	public void init(Transform min,Transform max){
		// Only x comes from the building transforms; y and z are taken from the first camera
		// position, so the vertical bounds also come from that point.
		minPos=new Vector3(min.position.x,GameEngine.instance.followCamera.cameraPositions[0].position.y,GameEngine.instance.followCamera.cameraPositions[0].position.z);
		maxPos=new Vector3(max.position.x,GameEngine.instance.followCamera.cameraPositions[0].position.y,GameEngine.instance.followCamera.cameraPositions[0].position.z);
	}

	protected void resetInput(){
		GameEngine.instance.focusNearestBuilding();
		scrolling=false;
	}
	protected void scrollStarted(){
		scrolling=true;
	}
	protected void updateScrolledElements(){
		GameEngine.instance.updateViewToFocusedBuilding();
	}

	public void handleTouch(){
		// The start hit coordinate and the transform's start position are stored once per press;
		// later frames measure the drag from them.
		if(Input.GetMouseButtonDown(0)){
			Ray ray=guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100,touchScrollMask)){
				if(vertical){
					startPX=hit.point.y;
					startListX=scrolledTransform.localPosition.y;
				}else{
					startPX=hit.point.x;
					startListX=scrolledTransform.localPosition.x;
				}
				scrollStarted();
			}else{
				resetInput();
			}
		}
		
		// The scrolling flag is set only when the press hit the layer, so a press that began
		// elsewhere never moves the transform.
		if(Input.GetMouseButton(0)&&scrolling){
			
			Ray ray=guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100,touchScrollMask)){
				if(vertical){
					// Vertical drag moves the transform with the finger. The offset is clamped so
					// startListX+xdiff stays inside minPos.y..maxPos.y.
					xdiff=(hit.point.y-startPX)*scrollFactor;
					if(startListX+xdiff<minPos.y){
						xdiff=minPos.y-startListX;
					}else if(startListX+xdiff>maxPos.y){
						xdiff=maxPos.y-startListX;
					}						
					scrolledTransform.localPosition=new Vector3(scrolledTransform.localPosition.x,startListX+xdiff,scrolledTransform.localPosition.z);
				}else{
					// Horizontal position is startListX - xdiff, so it moves against the drag.
					// Example: start 5, hit moves from 2 to 3, factor 2 gives xdiff 2 and position
					// 3; with minPos.x 4, xdiff becomes 1 and the position stays 4.
					xdiff=(hit.point.x-startPX)*scrollFactor;
					if(startListX-xdiff<minPos.x){
						xdiff=startListX-minPos.x;
					}else if(startListX-xdiff>maxPos.x){
						xdiff=startListX-maxPos.x;
					}						
					scrolledTransform.localPosition=new Vector3(startListX-xdiff,scrolledTransform.localPosition.y,scrolledTransform.localPosition.z);
				}
				updateScrolledElements();

			}else{
				resetInput();
			}
		}else if(Input.GetMouseButtonUp(0)){
			resetInput();
		}
	}
}
