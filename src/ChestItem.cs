/*
 * Shows one reward slot of an opened chest: either a treasure miniature with a level background
 * and an upgrade progress label, or a coin amount with the coin background. init resets the slot
 * for new content and puts it at startPosition. The owning screen then calls move to slide it to
 * destPosition, then reads the treasure id and coin amount, and calls punch and showBackLevel as
 * the reveal plays. Any miniature left from the previous init is destroyed first, so a slot holds
 * at most one.
 */
using UnityEngine;
using System.Collections;

public class ChestItem : MonoBehaviour
{
    /// <summary>
    /// Scale given to each spawned miniature, relative to this slot.
    /// </summary>
    protected Vector3 localScale = Vector3.one * 1f;

    public Transform innerItemPos;

    public GameObject coinsObject;
    public SpriteText coinsValue;

    /// <summary>
    /// The miniature spawned by the last init with a prefab, or null for a coin slot.
    /// </summary>
    protected GameObject innerItem;

    protected int innerCoins;

    protected int treasureId;

    public Transform startPosition;
    public Transform destPosition;

    public SpriteText progressLabel;
    protected float moveTime = 0.4f;

    public GameObject coinsBack;

    public GameObject[] tresBacks;

    public UIPanel panel;

    /// <summary>
    /// A null miniature makes this a coin slot that shows coins. Otherwise it is a treasure slot,
    /// and curr and next are upgrade progress counts; -1 means none.
    /// </summary>
    public void init(GameObject miniature, int tresId, int coins, int curr = -1, int next = -1)
    {
        treasureId = tresId;
        innerCoins = coins;

        if (innerItem != null)
            Destroy(innerItem);

        // Index into tresBacks and levelColors: 0 up to firstLevelUpgrade, 1 above it, 2 above
        // secondLevelUpgrade. A count exactly on a threshold keeps the lower level here, and the
        // screen switches the background later.
        int startLevel = 0;

        if (miniature != null)
        {
            innerItem = (GameObject)Instantiate(miniature, innerItemPos.position, Quaternion.identity);
            GameEngine.SetLayerRecursively(innerItem, GUIController.GUI_MASKED);
            innerItem.transform.parent = transform;
            innerItem.transform.localScale = localScale;
            coinsObject.SetActive(false);
            coinsBack.SetActive(false);


            if(curr > GameEngine.firstLevelUpgrade)
            {
                startLevel = 1;
            }
            if(curr > GameEngine.secondLevelUpgrade)
            {
                startLevel = 2;
            }


            showBackLevel(startLevel);
        }
        else
        {
            coinsObject.SetActive(true);
            coinsValue.Text = coins.ToString();
            coinsBack.SetActive(true);
            for (int i = 0; i < tresBacks.Length; i++)
            {
                tresBacks[i].SetActive(false);
            }
        }

        // The label is emptied and scaled to zero, so a coin slot or an out-of-range count shows
        // nothing.
        if(progressLabel != null)
        {
            progressLabel.Text = string.Empty;
            progressLabel.transform.localScale = Vector3.zero;
            progressLabel.GetComponent<UIPanel>().BringIn();
        }
        if(treasureId != -1)
		{
			// When curr sits exactly on a threshold, next is replaced by curr, so the label reads
			// "curr/curr" and the stage shows as full.
			if(curr == GameEngine.firstLevelUpgrade ||
               curr == GameEngine.secondLevelUpgrade)
			{
				next = curr;
			}
			// The label is dismissed at once and brought back 1.3 s later, so it appears after the
			// chest animation has started.
			if(curr > 1 && curr <= GameEngine.secondLevelUpgrade)
			{
				progressLabel.Text = curr.ToString() + "/" + next;
				progressLabel.SetColor(GameEngine.instance.guiController.treasureInfo.levelColors[startLevel]);
				UIPanel p = progressLabel.GetComponent<UIPanel>();
				p.Dismiss();
				StartCoroutine(scheduledShowProgress(p, 1.3f));
			}
		}

        transform.localPosition = startPosition.localPosition;
    }

    public void punch()
    {
        panel.BringIn();
    }

    /// <summary>
    /// Exactly one background is active afterwards. lev must be a valid index into both tresBacks
    /// and levelColors.
    /// </summary>
    public void showBackLevel(int lev)
    {
        for (int i = 0; i < tresBacks.Length; i++)
        {
            tresBacks[i].SetActive(i == lev);
        }
        progressLabel.SetColor(GameEngine.instance.guiController.treasureInfo.levelColors[lev]);
    }


    protected IEnumerator scheduledShowProgress(UIPanel pan, float t)
    {
        yield return new WaitForSeconds(t);
        pan.BringIn();
    }

    public int getTreasureId()
    {
        return treasureId;
    }

    public int getCoins()
    {
        return innerCoins;
    }

    /// <summary>
    /// Tweens over moveTime (0.4 s) from wherever init left the slot.
    /// </summary>
    public void move()
    {
        LeanTween.moveLocal(gameObject, destPosition.localPosition, moveTime);
    }
}
