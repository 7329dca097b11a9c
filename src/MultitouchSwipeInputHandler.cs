/*
 * Tracks up to two fingers and turns each one into a swipe direction. Update assigns a new touch
 * to a free SwipeTouch slot, compares its movement from the start position against thresholds, and
 * frees the slot when the touch ends. getSwipeState and getTouchesDir then read those states and
 * consume them. Any Jump button activity blocks input, and blockForTimeout clears every slot and
 * blocks for lockTimeout so that a UI tap is not read as a swipe.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Per-finger record holding the start position, the finger id and the latest swipe state.
/// </summary>
public class SwipeTouch {
	
	public Vector3 startPos;

	public int fingerId;

	public MultiSwipeState currentState;
	
	public SwipeTouch() {
		startPos = Vector3.zero;
		currentState = MultiSwipeState.NONE;
	}
}

public class MultitouchSwipeInputHandler : MonoBehaviour {

	protected float halfW;
	protected float halfH;
	protected float swipeDelta = 10; // vertical swipes
	protected float horSwipeDelta = 5; // horizontal swipes

	int k;
	/// <summary>
	/// Number of slots in use, from 0 to 2; further new touches are ignored while it is 2.
	/// </summary>
	protected int currentFingers;
	protected float currentDel;
	protected float currentDelX;

	protected bool blocked; // for the time necessary for the UI to click
	protected float lockTimeout = 0.3f;

	protected float lastBlockTime;

	/// <summary>
	/// When true, only vertical swipes are detected; when false, the dominant axis of movement
	/// decides the direction.
	/// </summary>
	protected bool handlingGameplay;

	protected SwipeTouch[] touches = new SwipeTouch[2];
	
	void Start() {
		halfW = Screen.width / 2f;
		halfH = Screen.height / 2f;
		touches[0] = new SwipeTouch();
		touches[1] = new SwipeTouch();
	}

	protected bool isBlocked() {
		return blocked;
	}

	void Update() {
		// Returns before any touches are read, and refreshes the block timestamp every frame the
		// button is down, pressed or released.
		if(Input.GetButton("Jump") || Input.GetButtonUp("Jump") || Input.GetButtonDown("Jump")) { // ATV controller input
			blocked = true;
			lastBlockTime = Time.time;
			return;
		}
		// Update also lifts a block once more than 0.4 s have passed since lastBlockTime.
		if((Time.time - lastBlockTime) > 0.4) {
			blocked = false;
		}
		k = 0;
		for (int i = 0; i < Input.touches.Length; i++) {
			if(Input.touches[i].phase == TouchPhase.Began) {
				// The first finger always takes slot 0.
				if(currentFingers == 0) {
					touches[0].startPos = Input.touches[i].position;
					touches[0].fingerId = Input.touches[i].fingerId;
					touches[0].currentState = MultiSwipeState.PRESSED;
					currentFingers = 1;
				} else if(currentFingers == 1) {
					// Takes the first slot still in NONE.
					for(k = 0; k < touches.Length; k++) {
						if(touches[k].currentState == MultiSwipeState.NONE) {
							touches[k].startPos = Input.touches[i].position;
							touches[k].fingerId = Input.touches[i].fingerId;
							touches[k].currentState = MultiSwipeState.PRESSED;
							currentFingers = 2;
							break;
						}
					} 
				}
			} else if(Input.touches[i].phase == TouchPhase.Moved || Input.touches[i].phase == TouchPhase.Stationary) {
				if(handlingGameplay) {
					for(k = 0; k < touches.Length; k++) {
						if(touches[k].currentState == MultiSwipeState.PRESSED && touches[k].fingerId == Input.touches[i].fingerId) {
							currentDel = Input.touches[i].position.y - touches[k].startPos.y;
							// For example, a start y of 100 and a current y of 115 give 15, which
							// exceeds swipeDelta 10, so the state becomes UP. Only PRESSED slots
							// are updated, so a direction stays until it is consumed or the touch
							// ends.
							if(currentDel > swipeDelta) {
								touches[k].currentState = MultiSwipeState.UP;
							} else if(currentDel < -swipeDelta) {
								touches[k].currentState = MultiSwipeState.DOWN;
							}
						}
					}
				} else {
					for(k = 0; k < touches.Length; k++) {
						if(touches[k].currentState == MultiSwipeState.PRESSED && touches[k].fingerId == Input.touches[i].fingerId) {
							currentDel = Input.touches[i].position.y - touches[k].startPos.y;
							currentDelX = Input.touches[i].position.x - touches[k].startPos.x;
							// The larger displacement picks the axis; with dx 8 and dy 3, x wins,
							// and 8 exceeds horSwipeDelta 5, so the state becomes RIGHT.
							if(Mathf.Abs(currentDelX) > Mathf.Abs(currentDel)) {
								if(currentDelX > horSwipeDelta) {
									touches[k].currentState = MultiSwipeState.RIGHT;
								} else if(currentDelX < -horSwipeDelta) {
									touches[k].currentState = MultiSwipeState.LEFT;
								}
							} else {
								if(currentDel > swipeDelta) {
									touches[k].currentState = MultiSwipeState.UP;
								} else if(currentDel < -swipeDelta) {
									touches[k].currentState = MultiSwipeState.DOWN;
								}
							}
						}
					}
				}
			} else if(Input.touches[i].phase == TouchPhase.Canceled || Input.touches[i].phase == TouchPhase.Ended) {
				for(k = 0; k < touches.Length; k++) {
					// Frees the slot holding this finger id and lowers the count, never below 0.
					if(touches[k].fingerId == Input.touches[i].fingerId) {
						touches[k].currentState = MultiSwipeState.NONE;
						currentFingers--;
						if(currentFingers < 0) {
							currentFingers = 0;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the first directional state in slot order and resets that slot to NONE, so each
	/// swipe is reported once; returns NONE while blocked.
	/// </summary>
	public MultiSwipeState getSwipeState() {
		if(blocked) {
			return MultiSwipeState.NONE;
		}
		for (int i = 0; i < touches.Length; i++) {
			if(touches[i].currentState == MultiSwipeState.LEFT || 
			   touches[i].currentState == MultiSwipeState.RIGHT || 
			   touches[i].currentState == MultiSwipeState.DOWN || 
			   touches[i].currentState == MultiSwipeState.UP) {
				MultiSwipeState ms = touches[i].currentState;
				touches[i].currentState = MultiSwipeState.NONE;
				return ms;
			}
		}
		return MultiSwipeState.NONE;
	}

	public void blockForTimeout() {
		blocked = true;
		lastBlockTime = Time.time;
		Debug.Log("Blocking swipe " + Time.time);
		for (int i = 0; i < touches.Length; i++) {
			touches[i].currentState = MultiSwipeState.NONE;
		}
		currentFingers = 0;
		// The coroutine lifts the block after lockTimeout seconds.
		StartCoroutine(scheduledUnlock(lockTimeout));
	}

	IEnumerator scheduledUnlock(float t) {
		yield return new WaitForSeconds(t);
		blocked = false;
	}

	/// <summary>
	/// Net vertical direction: +1 for each slot in UP and -1 for each in DOWN, so two fingers up
	/// give 2, and one up with one down gives 0. Counted slots move to SWIPPED_ states, so they are
	/// neither counted again nor returned by getSwipeState.
	/// </summary>
	public int getTouchesDir() {
		int res = 0;
		for (int i = 0; i < touches.Length; i++) {
			if(touches[i].currentState == MultiSwipeState.UP) {
				res++;
				touches[i].currentState = MultiSwipeState.SWIPPED_UP;
			} else if(touches[i].currentState == MultiSwipeState.DOWN) {
				res--;
				touches[i].currentState = MultiSwipeState.SWIPPED_DOWN;
			}
		}
		return res;
	}
}
