/*
 * Runs the chest-opening reveal. show fills the ChestItem slots, with the treasure in slot 1 and
 * coins in the others, and then starts a chain of timed coroutines. After 0.3 s the Spine
 * animation and sounds play. After another 1.2 s the slots move. After another 0.7 s the rewards
 * are applied: coins are credited and flown, the treasure is announced, its level background is
 * switched, and a miniature flies to the openTreasures button. currentTres and miniature carry the
 * treasure between these steps, and chestToOpen and gameEnd decide which buttons are offered at
 * the end.
 */
using UnityEngine;
using System.Collections;

public class ChestScreen : GameScreen
{
    public ChestItem[] items;

    public AnimationDefine animDef;

    public AnimationDefine resetDef;

    public Spine.Unity.SkeletonAnimation anim;

    public GameScreen bottomButtons;

    public GameObject noMoreChestsButton;
    public GameObject nextChestsButton;

    public UIPanel messagePanel;

    /// <summary>
    /// Remaining chests count passed in by the caller; above 1 offers the next-chest button.
    /// </summary>
    protected int chestToOpen;

    protected bool gameEnd;
    public LocalizedEZGUILabel message;
    public GameToolkit.Localization.LocalizedText newExhibit;
    public GameToolkit.Localization.LocalizedText newPart;
    public GameToolkit.Localization.LocalizedText partUpgraded;
    public GameToolkit.Localization.LocalizedText coinsBonus;

    
    public UIPanel newPanel;

    //daily income
    public IncomeSign income;

    public GameObject openTreasures;

    protected TreasureBuilding currentTres;
    protected GameObject miniature;
    /// <summary>
    /// Scale the flying miniature grows to before it flies.
    /// </summary>
    protected float dscale = 2;

    protected bool showNewBuilding;


	/// <summary>
	/// money must not be longer than items. With a treasure, money[1] is skipped because slot 1
	/// holds the treasure; for example, three money values give slots 0 and 2 coins and slot 1 the
	/// treasure.
	/// </summary>
	public void show(TreasureBuilding tres, int[] money, int chestToOp, bool fromGameEnd = false)
	{
        // Resets the skeleton to its closed pose before the opening animation is applied.
        resetDef.applyTo(anim);

        gameEnd = fromGameEnd;

        message.setLocalizedText(string.Empty);
        chestToOpen = chestToOp;

        int tresPosition = 1;
        int tresIndex = -1;

        currentTres = tres;

        if (tres != null)
        {
            int currUp, nextUp;
            tres.getUpgradeProgress(out currUp, out nextUp);

            items[tresPosition].init(tres.miniaturePrefab, tres.treasureId, 0, currUp, nextUp);
            tresIndex = tresPosition;
        }

        for (int i = 0; i < money.Length; i++)
        {
            if (i != tresIndex)
            {
                items[i].init(null, -1, money[i], -1, -1);
            }
        }

        newPanel.Dismiss();
        income.hide();
        show();


        StartCoroutine(scheduledShowAnim(0.3f));

        showNewBuilding = false;
    }

    public bool isFinalShow()
    {
        return gameEnd;
    }

    private IEnumerator scheduledShowAnim(float t)
    {
        yield return new WaitForSeconds(t);
        animDef.applyTo(anim);

        StartCoroutine(scheduledMoveInners(1.2f));
        SoundEngine.getInstance().playUIClip(UIClipType.FANFARE);
        SoundEngine.getInstance().playEffectClip(GameplayEffect.APPLAUSE);
    }

    override public void hide()
    {
        base.hide();
        messagePanel.Dismiss();
        bottomButtons.hide();

        newPanel.Dismiss();
        income.hide();
    }


    private IEnumerator scheduledMoveInners(float t)
    {
        yield return new WaitForSeconds(t);

        for (int i = 0; i < items.Length; i++)
        {
            items[i].move();
        }

        StartCoroutine(scheduledAddVals(0.7f));
    }

    /// <summary>
    /// getOwnedTreasures is read after the chest was granted: 1 means a first copy, a threshold
    /// count means an upgrade, and anything else is just another part. The message panel has one
    /// label, so the last showInfo call wins. A coin slot before the treasure shows the coin bonus,
    /// and the treasure text then replaces it.
    /// </summary>
    protected IEnumerator scheduledAddVals(float t)
	{
		yield return new WaitForSeconds(t);
		bool hasTreasure = false;
		for(int i = 0; i < items.Length; i++)
		{
			int tId = items[i].getTreasureId();
			if(tId != -1)
			{
                int owned = GameEngine.instance.playerVals.getOwnedTreasures(tId);

                if (owned == 1)
                {
                    showInfo(newExhibit.Value, 0.5f);
                    showNewBuilding = true;
                }
                else if(owned == GameEngine.firstLevelUpgrade ||
                        owned == GameEngine.secondLevelUpgrade)
                {
                    showInfo(partUpgraded.Value, 0.38f);
                    showNewBuilding = true;
                }
                else
                {
                    showInfo(newPart.Value, 0.38f);
                }

				hasTreasure = true;

                StartCoroutine(scheduledSwitchLevel(0.3f, items[i], owned));

                if (currentTres != null)
                {
                    StartCoroutine(scheduledFlyTres(items[i], 0.5f));
                }
                
			}
			else
			{
				int coins = items[i].getCoins();
				GameEngine.instance.increaseCoins(coins);
				// The full amount is credited; only the number of flying coin sprites is clamped,
				// so 250 coins fly as 10 and 0 coins as 1.
				coins = Mathf.Clamp(coins, 1, 10);
				GameEngine.instance.showFlyCoins(coins, items[i].transform, false);
			}
			if(!hasTreasure)
			{
				showInfo(coinsBonus.Value, 0.5f);
			}
		}

		if(chestToOpen > 1 && !gameEnd)
		{
			nextChestsButton.SetActive(true);
		}
		else
		{
			nextChestsButton.SetActive(false);
		}

        if (gameEnd)
        {
            openTreasures.SetActive(false);
        }
        else
        {
            openTreasures.SetActive(true);
        }

		bottomButtons.show();
    }

    /// <summary>
    /// The copy spawns 0.2 units toward the camera so it draws in front of the slot, and it grows
    /// to dscale before onScaled sends it off.
    /// </summary>
    protected IEnumerator scheduledFlyTres(ChestItem item, float time)
    {
        yield return new WaitForSeconds(time);
        miniature = (GameObject)Instantiate(currentTres.miniaturePrefab, item.transform.position - Vector3.forward * 0.2f, Quaternion.identity);
        miniature.transform.parent = transform;
        GameEngine.SetLayerRecursively(miniature, GUIController.GUI_MASKED);

        LTDescr desc = LeanTween.scale(miniature, new Vector3(dscale, dscale, 1), 0.3f);
        desc.setOnComplete(onScaled);
    }

    /// <summary>
    /// The flight and scheduledShowNew both take 0.7 s, so the panels appear as the miniature
    /// arrives.
    /// </summary>
    protected void onScaled()
    {
        FlyingCoin f = miniature.AddComponent<FlyingCoin>();
        f.flyTo(openTreasures.transform.position - Vector3.forward * 0.2f, 0.7f);
        StartCoroutine(scheduledShowNew(0.7f));
    }

    /// <summary>
    /// The screen is hidden before the engine opens the treasures view.
    /// </summary>
    public void handleOpenTreasures()
    {
        hide();
        GameEngine.instance.openTreasures();
    }

    /// <summary>
    /// Panels only appear while bottomButtons is visible, so nothing pops up if the screen was
    /// closed during the flight. The 0.3 s destroy outlasts the 0.2 s shrink.
    /// </summary>
    private IEnumerator scheduledShowNew(float t)
    {
        yield return new WaitForSeconds(t);


        if (bottomButtons.isVisible())
        {
            if (GameEngine.instance.getNewBuildingId() != -1)
            {
                newPanel.BringIn();
            }
            if (GameEngine.instance.getDailyIncome() > 0)
            {
                income.show();
            }
        }

        LeanTween.scale(miniature, Vector3.zero, 0.2f);
        Destroy(miniature, 0.3f);

        SoundEngine.getInstance().playUIClip(UIClipType.NEW_WORLD);
    }

    private void onCompleteMove()
    {
        if (miniature != null)
        {
            if (showNewBuilding)
            {
                newPanel.BringIn();
            }
            if (GameEngine.instance.getDailyIncome() > 0)
            {
                income.show();
            }




            LeanTween.scale(miniature, Vector3.zero, 0.2f);
            Destroy(miniature, 0.3f);
        }
    }

    /// <summary>
    /// The background switches only when the owned count lands exactly on a threshold, matching the
    /// "upgraded" message chosen in scheduledAddVals.
    /// </summary>
    private IEnumerator scheduledSwitchLevel(float t, ChestItem it, int owned)
    {
        yield return new WaitForSeconds(t);
        it.punch();

        if (owned == GameEngine.firstLevelUpgrade)
        {
            it.showBackLevel(1);
        }
        else if (owned == GameEngine.secondLevelUpgrade)
        {
            it.showBackLevel(2);
        }
    }

    /// <summary>
    /// Later calls overwrite earlier text.
    /// </summary>
    protected void showInfo(string t, float size)
    {
        message.setLocalizedText(t);

        messagePanel.BringIn();
    }

}
