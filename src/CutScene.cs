/*
 * Base for cut scenes. startScene stores the engine and the end handler, stops camera tracking,
 * moves the camera to cameraPosition and plays the scene clip. After that, Update calls
 * handleScene each frame. The first time isFinished is true, it marks the scene done and calls the
 * handler with showDarkenOnEnd.
 */
using UnityEngine;

public abstract class CutScene : MonoBehaviour {
	

	protected GameEngine gameEngine;
	
	protected bool started;

	protected FollowCamera currentCamera;
	
	protected bool done;
	
	protected OnBoolActionDone sceneDoneHandler;
	
	public bool showDarkenOnStart=true;
	
	public bool showDarkenOnEnd=true;
	
	public Transform cameraPosition;
	
	public EnvironmentEffect sceneClip=EnvironmentEffect.LIFT;

	// Use this for initialization
	void Start () {
	}

	
	public virtual void startScene(FollowCamera camera, GameEngine gameEngine, OnBoolActionDone onSceneEnd){
		Debug.Log("Start cut scene "+Time.time);
		this.gameEngine=gameEngine;
		this.sceneDoneHandler = onSceneEnd;
		this.currentCamera = camera;
		started = true;
		currentCamera.stopTracking();
		currentCamera.transform.position = cameraPosition.position;
		SoundEngine.getInstance().playEnvironmentEffect(sceneClip);
	}
	
	protected abstract bool isFinished();
	
	public abstract void onCutSceneHidden();
	
	protected abstract void handleScene();
	
	// Update is called once per frame
	void Update () {
		if(started && !done){
			handleScene();
			if(isFinished()){
				// done is set before the handler runs so the handler is called only once.
				done = true;
				sceneDoneHandler(showDarkenOnEnd);
			}
		}
	}


}
