/*
 * Lays treasure cards out in a horizontal strip, one per building, and snaps the strip so that the
 * card nearest world x = 0 moves there. The card chosen by init, scrollTo or snapping is reported
 * to the owning TreasuresScreen through updateState. Dragging is left to ScrolledObject, whose
 * minPos and maxPos init sets from the strip's length.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasuresList : ScrolledObject {

    public GameObject elementPrefab;
	protected List<TreasureElement> elements;
    public Transform firstPos;
    public Transform nextPos;
    protected Vector3 rightDelta;

    protected int selectedIndex;
    protected TreasuresScreen treasuresScreen;

    private LTDescr desc;

    protected float alignTime = 0.3f;

    public void init(List<TreasureBuilding> elems, TreasuresScreen scr) {
        treasuresScreen = scr;
        elements = new List<TreasureElement>();
        // Cards are spaced by the offset between firstPos and nextPos, starting at firstPos.
        rightDelta = nextPos.localPosition - firstPos.localPosition;

        Vector3 startPos = firstPos.localPosition;

        for (int i = 0; i < elems.Count; i++) {
            GameObject obj = (GameObject)Instantiate(elementPrefab, startPos, Quaternion.identity);
            obj.transform.parent = transform;
            obj.transform.localPosition = startPos;
            TreasureElement pl = obj.GetComponent<TreasureElement>();
            pl.init(elems[i]);
            startPos = startPos + rightDelta;

            elements.Add(pl);
        }

        // Needs at least one building, since it reads elements[0].
        updateState(elements[0]);

        // The scroll range spans the strip's length: with the first card at x = 0 and the last at
        // x = 8, minPos sits at -8 and maxPos at 0.
        Vector3 up = elements[elements.Count - 1].transform.position - elements[0].transform.position;
        minPos.transform.position = elements[0].transform.position - up;
        maxPos.position = elements[0].transform.position;
    }

    public void update() {
        for (int i = 0; i < elements.Count; i++) {
            elements[i].update();
        }
    }

    protected TreasureElement getCenteredElement() {
        float min = float.PositiveInfinity;
        float dist;
        TreasureElement el = elements[0];
        for (int i = 0; i < elements.Count; i++) {
            // Distance is measured from world x = 0, which is taken as the centre.
            dist = Mathf.Abs(elements[i].transform.position.x);
            if (dist < min) {
                min = dist;
                el = elements[i];
            }
        }
        return el;
    }

    protected void alignToCurrent() {
        TreasureElement cur = getCenteredElement();
        // Shifting the strip by the card's x brings that card to x = 0, tweened over alignTime.
        float dif = cur.transform.position.x;
        Vector3 target = new Vector3(transform.localPosition.x - dif, transform.localPosition.y, transform.localPosition.z);
        desc = LeanTween.moveLocal(gameObject, target, alignTime);
        updateState(cur);
    }

    /// <summary>
    /// Jumps without tweening; an id with no card leaves the strip unmoved.
    /// </summary>
    public void scrollTo(int id) {
        for (int i = 0; i < elements.Count; i++) {
            if (elements[i].getTresureBuilding().treasureId == id) {
                float dif = elements[i].transform.position.x;
                Vector3 target = new Vector3(transform.localPosition.x - dif, transform.localPosition.y, transform.localPosition.z);
                
                transform.localPosition = target;
                updateState(elements[i]);
                break;
            }
        }
    }

    protected override void resetInput() {
        base.resetInput();
        alignToCurrent();
    }

    protected void updateState(TreasureElement pl) {
        treasuresScreen.updateState(pl.getTresureBuilding());
    }
}
