/*
 * Lets a player drag this object's own transform along one axis, clamped between the local
 * positions of minPos and maxPos. The three virtual hooks are empty here and are meant for
 * subclasses. scrollToMin and scrollTo move the object smoothly with LeanTween.
 */
using UnityEngine;

public class ScrolledObject : MonoBehaviour {
	public Transform minPos;
	public Transform maxPos;
	public int scrollLayer=21;
	public float scrollFactor=2;
	protected Camera guiCamera;
	protected int touchScrollMask;
	protected float startPX;
	protected float startListX;
	private float xdiff;
	public bool vertical=true;

	// Use this for initialization
	void Start () {
		touchScrollMask=1<<scrollLayer;
		guiCamera=GameEngine.instance.guiController.guiCamera;
	}


	public void scrollToMin(float time){
		LeanTween.moveLocal(gameObject,minPos.localPosition,time);
	}

	public void scrollTo(Vector3 pos,float time){
		LeanTween.moveLocal(gameObject,pos,time);
	}

	protected virtual void resetInput(){

	}
	protected virtual void updateScrolledElements(){

	}

	protected virtual void scrollStarted(){

	}

	public void handleTouch(){
		if(Input.GetMouseButtonDown(0)){
			Ray ray=guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// A hit stores where the drag started and where the object was. A miss only calls
			// resetInput and keeps the previous start values.
			if(Physics.Raycast(ray,out hit,100,touchScrollMask)){
				if(vertical){
					startPX=hit.point.y;
					startListX=transform.localPosition.y;
				}else{
					startPX=hit.point.x;
					startListX=transform.localPosition.x;
				}
				scrollStarted();
			}else{
				resetInput();
			}
		}
		
		// There is no scrolling flag here: every held frame that hits the layer moves the object,
		// measured from the last press that hit it.
		if(Input.GetMouseButton(0)){

			Ray ray=guiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100,touchScrollMask)){
				if(vertical){
					// Example: startListX 0, finger moves up 1.5 with factor 2, so xdiff is 3.
					// With maxPos at y 2, xdiff is cut to 2 and the object stops at 2.
					xdiff=(hit.point.y-startPX)*scrollFactor;
					if(startListX+xdiff<minPos.localPosition.y){
						xdiff=minPos.localPosition.y-startListX;
					}else if(startListX+xdiff>maxPos.localPosition.y){
						xdiff=maxPos.localPosition.y-startListX;
					}						
					transform.localPosition=new Vector3(transform.localPosition.x,startListX+xdiff,transform.localPosition.z);
				}else{
					xdiff=(hit.point.x-startPX)*scrollFactor;
					if(startListX+xdiff<minPos.localPosition.x){
						xdiff=minPos.localPosition.x-startListX;
					}else if(startListX+xdiff>maxPos.localPosition.x){
						xdiff=maxPos.localPosition.x-startListX;
					}						
					// Unlike ScrolledArea, the horizontal mode follows the drag direction:
					// startListX + xdiff.
					transform.localPosition=new Vector3(startListX+xdiff,transform.localPosition.y,transform.localPosition.z);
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
