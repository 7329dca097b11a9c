/*
 * Moves a tourist figure to a spot with a tween, playing the move animation and then the watch
 * animation on arrival, or destroys the figure when it is sent back. Skins come from a static list
 * shared by all tourists. When that list is empty, it is refilled with a shuffled copy of
 * skinNames. Each pick removes one entry and appends a variant number from 1 to skinNumber.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class Tourist : MonoBehaviour {

    public AnimationDefine moveAnim;
    public AnimationDefine watchAnim;

    public SkeletonAnimation anim;

    protected float moveSpeed = 3;

    protected float escapeLen = 30;

    protected bool leftSide;

    protected int skinNumber = 8;

    protected static List<string> randomedSkins;

    protected string[] skinNames = {
        "z"
    };

    public void goTo(bool left, Vector3 dest, bool destroyOnEnd = false) {
        if (randomedSkins == null || randomedSkins.Count == 0) {
            initSkins();
        }
        // Return trips keep the current skin and take nothing from the shared list.
        if (!destroyOnEnd) {
            setRandomSkin();
        }
        leftSide = left;
        if (!left) {
            // Mirrors the figure horizontally when left is false.
            transform.localScale = new Vector3(-1, 1, 1);
        } else {
            transform.localScale = new Vector3(1, 1, 1);
        }
        float dist = Vector3.Distance(transform.position, dest);
        // The duration keeps the speed constant: 6 units at moveSpeed 3 take 2 s.
        float time = dist / moveSpeed;
        LTDescr d = LeanTween.move(gameObject, dest, time);
        moveAnim.applyTo(anim);
        if (!destroyOnEnd) {
            d.setOnComplete(onMoveDone);
        } else {
            d.setOnComplete(onFinish);
        }
    }

    protected void initSkins() {
        randomedSkins = new List<string>();
        List<string> copy = new List<string>();
        copy.AddRange(skinNames);
        while (copy.Count > 0) {
            // Removing each picked entry from the copy yields a random order without repeats.
            int i = Mathf.Min((int)(Random.value * copy.Count), copy.Count - 1);
            randomedSkins.Add(copy[i]);
            copy.RemoveAt(i);
        }
    }

    protected void setRandomSkin() {
        // Random.value can return 1, so the index is capped to stay below Count.
        int index = Mathf.Min((int)(Random.value * randomedSkins.Count), randomedSkins.Count - 1);
        // Appends a variant from 1 to skinNumber; for example, a value of 0.5 with 8 gives 5.
        string randomSkin = randomedSkins[index] + Mathf.Min((int)(Random.value * skinNumber + 1), skinNumber);
        randomedSkins.RemoveAt(index);
        moveAnim.animSkin = randomSkin;
        watchAnim.animSkin = randomSkin;
    }

    public void goBack() {
        Vector3 dest = leftSide ? GameEngine.instance.park.leftEnd.position : GameEngine.instance.park.rightEnd.position;
        // Walks to the park end on the side the tourist came from, flipping its facing, and is
        // destroyed on arrival.
        goTo(!leftSide, dest, true);
    }

    protected void onMoveDone() {
        watchAnim.applyTo(anim);
    }

    protected void onFinish() {
        Destroy(gameObject);
    }
}
