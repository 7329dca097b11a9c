/*
 * A horizontal carousel of shop characters. init makes one ShopElement per ShopPlayer, spaced by
 * rightDelta, and inserts the unlock-all pack at packIndex while any character is locked. The
 * element whose world x is nearest zero counts as centred. updateZ gives every card a depth and
 * gray level by its distance from the centre and keeps topPlayer in step. updateState pushes the
 * focused card's state to ShopScreen. Drags arrive through the ScrolledObject overrides, while
 * arrows and taps go through scrollTo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ElementsList : ScrolledObject
{

    public GameObject elementPrefab;

    protected float alignTime = 0.3f;

    protected List<ShopElement> elements;

    public Transform firstPos;
    public Transform nextPos;
    /// <summary>
    /// Offset from one card to the next, also used to close the gap when the pack is removed.
    /// </summary>
    protected Vector3 rightDelta;

    protected int selectedIndex;

    /// <summary>
    /// topPlayer is the centred, focused card; selectedElem is the card the player has chosen to
    /// play.
    /// </summary>
    protected ShopElement topPlayer;
    protected ShopElement selectedElem;

    protected ShopScreen shopScreen;

    private LTDescr desc;

    protected float lastScrollTap;

    public GameScreen leftArrow;
    public GameScreen rightArrow;

    public ShopPlayer unlockAllElem;

    /// <summary>
    /// List.Insert throws if the list has fewer than five entries.
    /// </summary>
    protected int packIndex = 5;

    public void init(List<ShopPlayer> elems, ShopScreen scr)
    {
        PlayerVals playerVals = PlayerVals.instance;
        shopScreen = scr;

        int selectedId = playerVals.getSelectedCharacterId();
        ShopPlayer selectedPlayer = GameEngine.instance.getPlayerById(selectedId);

        elements = new List<ShopElement>();

        rightDelta = nextPos.localPosition - firstPos.localPosition;

        Vector3 currpos = firstPos.localPosition;

        if (!playerVals.areAllCharactersUnlocked())
        {
            // The list is copied so the caller's list is not changed.
            List<ShopPlayer> copied = new List<ShopPlayer>();
            copied.AddRange(elems);
            copied.Insert(packIndex, unlockAllElem);

            elems = copied;
        }

        for (int i = 0; i < elems.Count; i++)
        {
            GameObject currGO = (GameObject)Instantiate(elementPrefab, currpos, Quaternion.identity);
            currGO.transform.parent = this.transform;
            currGO.transform.localPosition = currpos;

            ShopElement element = currGO.GetComponent<ShopElement>();

            bool isSelected = (elems[i].playerId == selectedId) ? true : false;
            // A pack card is treated as unlocked so it is never grayed.
            element.init(elems[i], playerVals.isCharacterUnlocked(elems[i].playerId) || elems[i].popularity == ElementPopularity.PACK, isSelected, i);

            if (isSelected)
            {
                selectedElem = element;
            }

            currpos = currpos + rightDelta;

            elements.Add(element);

            if (isSelected)
                topPlayer = element;
        }

        // If the saved character is not in the list, the first card is used. An empty list would
        // throw here.
        if(topPlayer == null)
        {
            topPlayer = elements[0];
            selectedElem = elements[0];
        }

        updateState(topPlayer);


        // The scroll range runs from the first card to one full row width to its left. For
        // example, 10 cards 2 units apart give a width of 18, so the last card can reach the
        // centre.
        Vector3 widthAll = elements[elements.Count - 1].transform.position - elements[0].transform.position;
        minPos.transform.position = elements[0].transform.position - widthAll;
        maxPos.position = elements[0].transform.position;

        scrollTo(topPlayer, true);

        updateZ();
    }

    /// <summary>
    /// The left arrow hides on the first card and the right arrow on the last.
    /// </summary>
    public void updateArrows()
    {
        int idx = elements.IndexOf(topPlayer);

        if (idx == 0)
            leftArrow.hide();
        else
            leftArrow.show();

        if (idx < (elements.Count - 1))
            rightArrow.show();
        else
            rightArrow.hide();
    }

    /// <summary>
    /// The engine is told first, then the selected flag moves from the old card to the focused one,
    /// so exactly one card stays selected.
    /// </summary>
    public void selectCurrent()
    {
        GameEngine.instance.selectPlayer(topPlayer.getPlayer().playerId);

        selectedElem.setSelected(false);
        topPlayer.setSelected(true);
        selectedElem = topPlayer;

        updateState(topPlayer);

        shopScreen.focusDefault();
    }

    public ShopElement getFocused()
    {
        return topPlayer;
    }

    /// <summary>
    /// Moves the container to minus the card's local x, which brings the card to the container's
    /// origin. An animated move stamps lastScrollTap so resetInput will not snap for 0.5 s, and
    /// updateZ runs once the 0.03 s tween ends.
    /// </summary>
    protected void scrollTo(ShopElement el, bool immed = false)
    {
        float eX = el.transform.localPosition.x;

        Debug.Log("El pos: " + eX + " contpos: " + transform.localPosition.x + " " + Time.time);

        Vector3 dest = new Vector3(-eX, transform.localPosition.y, transform.localPosition.z);

        if (!immed)
        {
            desc = LeanTween.moveLocal(gameObject, dest, 0.03f);
            StartCoroutine(scheduledUpdateZ(0.03f));
            lastScrollTap = Time.time;
        }
        else
        {
            transform.localPosition = dest;
            updateZ(false);
        }

        updateState(el);
    }

    private IEnumerator scheduledUpdateZ(float t)
    {
        yield return new WaitForSeconds(t);
        updateZ();

    }

    /// <summary>
    /// For example, with the centre at index 3, card 5 gets distance 2 and z 0.014; cards left of
    /// centre are flagged so they slide toward leftPos. State, arrows and the optional sound change
    /// only when the centre changes.
    /// </summary>
    protected void updateZ(bool hasSound = false)
    {
        ShopElement centeredP = getCenteredElement();
        int centeredIndex = elements.IndexOf(centeredP);
        float destZ = 0;

        for (int i = 0; i < elements.Count; i++)
        {
            int distance = Mathf.Abs(i - centeredIndex);
            destZ = distance * 0.007f;
            elements[i].transform.localPosition = new Vector3(elements[i].transform.localPosition.x, elements[i].transform.localPosition.y, destZ);
            elements[i].updateGray(distance, (i - centeredIndex) < 0);
        }

        if (centeredP != topPlayer)
        {
            topPlayer = centeredP;

            updateState(topPlayer);

            if (hasSound)
                SoundEngine.getInstance().playUIClip(UIClipType.LIST_ELEMENT);

            updateArrows();
        }
    }

    /// <summary>
    /// The card and the buttons update only if the engine reports the purchase succeeded.
    /// </summary>
    public void buyCharacter()
    {
        ShopPlayer pl = topPlayer.getPlayer();
        bool bought = GameEngine.instance.buyCharacter(pl.playerId, pl.playerPrice);
        if (bought)
        {
            topPlayer.handleUnlocked();
            updateState(topPlayer);
            shopScreen.focusDefault();
        }
    }


    public void refreshList()
    {
        topPlayer.handleUnlocked();
        updateState(topPlayer);
    }

    /// <summary>
    /// Reapplies unlocked state to every card the save now marks unlocked, then restores the
    /// focused card's buttons.
    /// </summary>
    public void updateChars()
    {
        for (int i = 0; i < elements.Count; i++)
        {
            if (GameEngine.instance.playerVals.isCharacterUnlocked(elements[i].getPlayer().playerId))
            {
                elements[i].handleUnlocked();
                updateState(elements[i]);
            }
        }
        updateState(topPlayer);
    }

    /// <summary>
    /// Every card except the pack is unlocked. The pack is then removed, the cards after it are
    /// shifted into its slot, the scroll range is trimmed by one step, and the view jumps to the
    /// first card before the pack object is destroyed.
    /// </summary>
    public void handleAllCharsUnlocked()
    {
        int unlockAllPos = -1;
        ShopElement unlAll;
        for (int i = 0; i < elements.Count; i++)
        {
            if (elements[i].getPlayer().isPack())
            {
                unlockAllPos = i;
            }
            else
            {
                if (!elements[i].isUnlocked())
                {
                    elements[i].handleUnlocked();
                    updateState(elements[i]);
                }
            }
        }

        if (unlockAllPos != -1)
        {
            unlAll = elements[unlockAllPos];
            elements.RemoveAt(unlockAllPos);
            // The elements after the pack close its slot, and the row's scroll range shrinks by it.
            for (int i = unlockAllPos; i < elements.Count; i++)
                elements[i].transform.localPosition -= rightDelta;
            minPos.localPosition += rightDelta;
            scrollTo(elements[0], true);
            Destroy(unlAll.gameObject);
        }
    }

    protected override void scrollStarted()
    {
        base.scrollStarted();
    }

    /// <summary>
    /// Drag updates pass true, so crossing into a new card plays the list sound.
    /// </summary>
    protected override void updateScrolledElements()
    {
        base.updateScrolledElements();
        updateZ(true);
    }

    /// <summary>
    /// Does nothing on the first card; scrollRight likewise does nothing on the last.
    /// </summary>
    public void scrollLeft()
    {
        ShopElement centeredP = getCenteredElement();
        int centeredIndex = elements.IndexOf(centeredP);

        Debug.Log("Centered has index: " + centeredIndex + " " + Time.time);

        if (centeredIndex > 0)
        {
            centeredIndex--;
            scrollTo(elements[centeredIndex]);

            SoundEngine.getInstance().playUIClip(UIClipType.LIST_ELEMENT);
        }
    }

    public void scrollRight()
    {
        ShopElement centeredP = getCenteredElement();
        int centeredIndex = elements.IndexOf(centeredP);


        Debug.Log("Centered has index: " + centeredIndex + " " + Time.time);

        if (centeredIndex < (elements.Count - 1))
        {
            centeredIndex++;
            scrollTo(elements[centeredIndex]);

            SoundEngine.getInstance().playUIClip(UIClipType.LIST_ELEMENT);
        }
    }


    /// <summary>
    /// Picks the smallest absolute world x. Ties keep the earlier card, and an empty list throws.
    /// </summary>
    protected ShopElement getCenteredElement()
    {
        float minDelta = Mathf.Infinity;
        float currDelta;
        ShopElement el = elements[0];
        for (int i = 0; i < elements.Count; i++)
        {
            currDelta = Mathf.Abs(elements[i].transform.position.x);
            if (currDelta < minDelta)
            {
                minDelta = currDelta;
                el = elements[i];
            }
        }


        return el;
    }


    /// <summary>
    /// Shifts the container by the centred card's world x over alignTime, so that card lands at x
    /// 0.
    /// </summary>
    protected void alignToCurrent()
    {
        ShopElement currCentered = getCenteredElement();
        int centeredIndex = elements.IndexOf(currCentered);

        float currDelta = currCentered.transform.position.x;

        Vector3 dest = new Vector3(transform.localPosition.x - currDelta, transform.localPosition.y, transform.localPosition.z);

        desc = LeanTween.moveLocal(gameObject, dest, alignTime);

        updateState(currCentered);
    }


    /// <summary>
    /// Snaps only when the mouse is neither pressed nor held and at least 0.5 s have passed since
    /// an arrow scroll, so it does not fight that tween.
    /// </summary>
    protected override void resetInput()
    {
        if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButton(0) && (Time.time - lastScrollTap) > 0.5f)
        {
            base.resetInput();
            alignToCurrent();
        }
    }

    protected void updateState(ShopElement pl)
    {
        shopScreen.updateState(pl.getPlayer(), pl.isSelected(), pl.isUnlocked(), pl.getPlayer().playerPrice, pl.isPack());
    }
}
