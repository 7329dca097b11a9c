/*
 * Plays a part's opening animation and, after openTimeout seconds, switches it back to idle; each
 * state maps to an entry in anims by its enum value.
 */
using UnityEngine;
using System.Collections;

public class HousePart : MonoBehaviour {

    public AnimationDefine[] anims;
	public Spine.Unity.SkeletonAnimation anim;
    public HouseFeature requiredFeature;
    public float openTimeout = 0.5f;

    public void playState(HousePartState houseState) {
        // Parts without animations are skipped.
        if (anims.Length > 0)
            anims[(int)houseState].applyTo(anim);
    }

    public void open() {
        playState(HousePartState.OPEN);
        StartCoroutine(scheduledPlayState(HousePartState.IDLE, openTimeout));
    }

    protected IEnumerator scheduledPlayState(HousePartState st, float timeout) {
        yield return new WaitForSeconds(timeout);
        playState(st);
    }
}
