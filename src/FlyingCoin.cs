/*
 * Moves a coin along a five-point spline to a target. Once the flight time has passed, it
 * dismisses its optional panel, plays the gold-collect sound and destroys the coin 0.3 seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyingCoin : MonoBehaviour {

    public UIPanel panel;

    public void flyTo(Vector3 pos, float time) {
        if (panel != null) {
            panel.BringIn();
        }
        Vector3[] splinePoints = new Vector3[5];
        splinePoints[0] = transform.position ;
        splinePoints[1] = transform.position + Vector3.up * 0.1f;

        splinePoints[3] = pos + Vector3.down * 0.1f;
        splinePoints[4] = pos;

        // The middle point bows sideways by 0.3 to 0.5 units, left or right at random, so coins
        // fly on different arcs.
        float mInv = Random.value > 0.5 ? -1 : 1;
        Vector3 mid = transform.position + (pos - transform.position) / 2 + new Vector3(mInv * (0.3f + Random.value * 0.2f), 0, 0);

        splinePoints[2] = mid;
        LeanTween.moveSpline(gameObject, splinePoints, time);
        StartCoroutine(scheduledHide(time));
    }

    IEnumerator scheduledHide(float t) {
        yield return new WaitForSeconds(t);
                if (panel != null) {
                    panel.Dismiss();
                }
                SoundEngine.getInstance().playEffectClip(GameplayEffect.GOLD_COLLECT);
                Destroy(gameObject, 0.3f);
    }
}
