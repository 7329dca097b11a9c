using UnityEngine;

/// <summary>
/// The game camera rig: follows the player, goes to named positions, scrolls the park, drives the
/// boss escape and shakes its cameras (children of the rig, so shaking never moves the rig itself).
/// </summary>
public class FollowCamera : MonoBehaviour {

	public Camera[] cameras;
	// Indexed by CameraPosition.
	public Transform[] cameraPositions;
	// Children of the rig; init and setSize put them at the view corners of cameras[0].
	public Transform topLeft;
	public Transform bottomRight;
	// Extra offsets on top of the player offset, indexed by CameraDeltas.
	public Vector3[] deltas = new Vector3[3];
	public float followSpeed = 5f;
	public float deltaSpeed = 2f;
	public float scrollTime = 0.3f;
	public float shakeTime = 0.3f;
	public float shakeAmount = 0.15f;

	protected Vector3 delta;
	protected Vector3 extra;
	protected CameraDeltas currentDelta;
	protected Vector3 target;
	protected bool tracking;
	protected bool constant;
	protected float constantSpeed;
	protected float destX;
	protected bool moving;
	protected Vector3 moveStart;
	protected Vector3 moveEnd;
	protected float moveTime;
	protected float moveDuration;
	protected float shakeLeft;
	protected Vector3[] camBase;
	protected int currentCamera;

	public void init() {
		camBase = new Vector3[cameras.Length];
		for (int i = 0; i < cameras.Length; i++) {
			camBase[i] = cameras[i].transform.localPosition;
		}
		placeCorners();
	}

	public void setSize(float s) {
		for (int i = 0; i < cameras.Length; i++) {
			cameras[i].orthographicSize = s;
		}
		placeCorners();
	}

	protected void placeCorners() {
		float h = cameras[0].orthographicSize;
		float w = h * cameras[0].aspect;
		Vector3 p = cameras[0].transform.position;
		topLeft.position = new Vector3(p.x - w, p.y + h, topLeft.position.z);
		bottomRight.position = new Vector3(p.x + w, p.y - h, bottomRight.position.z);
	}

	/// <summary>
	/// The follow offset keeps the player where the PLAYING position frames the player's start.
	/// </summary>
	public void calculateDelta(Vector3 playerPos) {
		delta = cameraPositions[(int)CameraPosition.PLAYING].position - playerPos;
	}

	public void goTo(CameraPosition p, float t) {
		moveTo(cameraPositions[(int)p].position, t);
	}

	public void scrollToX(float x) {
		moveTo(new Vector3(x, transform.position.y, transform.position.z), scrollTime);
	}

	protected void moveTo(Vector3 dest, float t) {
		stopTracking();
		if (t <= 0) {
			transform.position = dest;
			return;
		}
		moveStart = transform.position;
		moveEnd = dest;
		moveTime = 0;
		moveDuration = t;
		moving = true;
	}

	public void updateToPos(Vector3 pos, bool immediate) {
		stopTracking();
		target = pos;
		tracking = true;
		if (immediate) {
			extra = deltas[(int)currentDelta];
			transform.position = target + delta + extra;
		}
	}

	public void focusPosition(Vector3 pos, CameraDeltas d, bool immediate) {
		currentDelta = d;
		updateToPos(pos, immediate);
	}

	public void setCameraDelta(CameraDeltas d, bool immediate) {
		currentDelta = d;
		if (immediate) {
			extra = deltas[(int)d];
			if (tracking) {
				transform.position = target + delta + extra;
			}
		}
	}

	/// <summary>
	/// Boss escape: the camera sinks at a constant speed and only its x follows setDestX.
	/// </summary>
	public void constantMove(float speed) {
		stopTracking();
		constantSpeed = speed;
		destX = transform.position.x;
		constant = true;
	}

	public void setDestX(float x) {
		destX = x + delta.x + extra.x;
	}

	public void stopTracking() {
		tracking = false;
		constant = false;
		moving = false;
	}

	public void reset() {
		stopTracking();
		currentDelta = CameraDeltas.GAMEPLAY;
		extra = deltas[(int)currentDelta];
	}

	public void resetForMain() {
		reset();
		goTo(CameraPosition.INITIAL, 0f);
	}

	public void playShake() {
		shakeLeft = shakeTime;
	}

	/// <summary>
	/// Makes the next camera the only active one.
	/// </summary>
	public void changeCamera() {
		currentCamera = (currentCamera + 1) % cameras.Length;
		for (int i = 0; i < cameras.Length; i++) {
			cameras[i].gameObject.SetActive(i == currentCamera);
		}
	}

	void LateUpdate() {
		float dt = Time.deltaTime;
		extra = Vector3.Lerp(extra, deltas[(int)currentDelta], deltaSpeed * dt);
		if (moving) {
			moveTime += dt;
			transform.position = Vector3.Lerp(moveStart, moveEnd, moveTime / moveDuration);
			moving = moveTime < moveDuration;
		} else if (tracking) {
			transform.position = Vector3.Lerp(transform.position, target + delta + extra, followSpeed * dt);
		} else if (constant) {
			Vector3 p = transform.position;
			transform.position = Vector3.Lerp(p, new Vector3(destX, p.y, p.z), followSpeed * dt) + Vector3.down * constantSpeed * dt;
		}
		if (shakeLeft > 0 && camBase != null) {
			shakeLeft -= dt;
			float a = shakeLeft > 0 ? shakeAmount * shakeLeft / shakeTime : 0;
			for (int i = 0; i < cameras.Length; i++) {
				cameras[i].transform.localPosition = camBase[i] + new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0) * 2 * a;
			}
		}
	}
}
