/*
 * Stages a boss fight. init spawns the boss and schedules the opening talk. start runs
 * startActions. When the talk ends, handleBossTalkFinished runs bossActions, or
 * gameFinishedActions if the game was already finished. Running actions register themselves in
 * activeActions, so stop can finish them all. sceneState moves from INITED to STARTED to ENDED,
 * and controls skipping and whether the delayed talk still shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossScene : MonoBehaviour {
	
	public Transform bossLocation;
	
	public GameObject bossPrefab;
	
	public TalkSequence talkSequence;
	
	public TalkSequence talkFinishedSequence;
	
	protected Boss currentBoss;
	
	public List<BossAction> startActions;
	
	public List<BossAction> bossActions;
	
	public List<BossAction> gameFinishedActions;
	
	protected BossSceneState sceneState;
	
	protected List<BossAction> activeActions;
	
	public float startTimeout=0.5f;
	
	public Transform rigidPartsParent;

	protected Player player;
	
	public GameObject princessObject;
	
	public BossAction destroyAction;

	
	public Boss init(Vector3 pos){
		gameObject.SetActive(true);
		
		transform.position = pos;
		
		GameObject bossObject = Instantiate(bossPrefab, bossLocation.position, Quaternion.identity) as GameObject;
		
		currentBoss = bossObject.GetComponent<Boss>();
		currentBoss.setScene(this);
		currentBoss.transform.position = bossLocation.position;
		
		// The coroutine waits startTimeout first, so activeActions and sceneState below are set
		// before its body runs.
		StartCoroutine(scheduledStartTalk(startTimeout));
		
		activeActions = new List<BossAction>();
		
		sceneState = BossSceneState.INITED;
		if(GameEngine.instance.playerVals.wasGameFinished()){
			princessObject.SetActive(false);			
		}
		
		SoundEngine.getInstance().playMusic(MusicType.BOSS_TALK);
		return currentBoss;
	}
	
	public void activateRigidParts(){
		Rigidbody2D[] parts = rigidPartsParent.GetComponentsInChildren<Rigidbody2D>();
		for(int i=0; i<parts.Length;i++){
			parts[i].bodyType = RigidbodyType2D.Dynamic;
			// Each part is pushed away from the player horizontally and upward with a force of
			// (±200, 200). Mathf.Sign gives 1 at equal x, so such a part flies right. It gets 10
			// to 20 units of torque and is destroyed after 3 seconds. This needs player to be set
			// by start.
			Vector3 force = new Vector3(Mathf.Sign(parts[i].transform.position.x-player.transform.position.x), 1, 0);
			force = force * 200;
			parts[i].AddForce(force);
			
			parts[i].AddTorque(Random.value*10+10);
			StartCoroutine(scheduledDestroy(parts[i].gameObject, 3));
		}
	
	}
	
	IEnumerator scheduledDestroy(GameObject obj, float t){
		yield return new WaitForSeconds(t);
		Destroy(obj);
	}
	
	public Boss getBoss(){
		return currentBoss;
	}
	
	public virtual void start(Player pl,Environment env){
		sceneState = BossSceneState.STARTED;
		
		player= pl;
		foreach(BossAction action in startActions){
			action.performAction(pl, env, currentBoss, this);
		}
	}
	
	
	public bool canBeSkipped(){
		// Only skippable after start, while either talk sequence is on screen.
		return sceneState==BossSceneState.STARTED && (talkSequence.isVisible() || talkFinishedSequence.isVisible());
	}
	
	public void skip(){
		Debug.Log("Skipping scene "+Time.time);
		talkSequence.skip();
		talkFinishedSequence.skip();
		// ENDED keeps scheduledStartTalk from showing a talk that has not appeared yet.
		sceneState = BossSceneState.ENDED;
	}
	
	public void addActiveAction(BossAction bs){
		activeActions.Add(bs);
	}
	
	public void removeActiveAction(BossAction bs){
		activeActions.Remove(bs);
	}
	
	public virtual void stop(){
		if(activeActions!=null){
			// handleActionDone removes the action from this list. Any nextActions it launches join
			// the list and are finished in turn, so the loop runs until no action is left.
			while(activeActions.Count>0){
				activeActions[0].handleActionDone();
			}
		}
	}
	
	public void handleBossTalkFinished(Player pl,Environment env){
		sceneState = BossSceneState.ENDED;
		if(!GameEngine.instance.playerVals.wasGameFinished()){
			foreach(BossAction action in bossActions){
				action.performAction(pl, env, currentBoss, this);
			}
		}else{
			foreach(BossAction action in gameFinishedActions){
				action.performAction(pl, env, currentBoss, this);
			}		
		}
			
	}
	
	protected IEnumerator scheduledStartTalk(float t){
		yield return new WaitForSeconds(t);
		Debug.Log ("Start talk " + Time.time);
		// Skipped if the scene ended during the delay.
		if(sceneState!=BossSceneState.ENDED){
			if(!GameEngine.instance.playerVals.wasGameFinished()){
				talkSequence.show();	
			}else{
				talkFinishedSequence.show();
			}
		}
	}
	

	protected void onTalkFinished(){
		
	}
	
	
}
