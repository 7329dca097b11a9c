/*
 * Runs the end-of-run screen and its chest-opening loop. init fills in the score, best score,
 * coins, level progress and chest count, and places a fresh copy of the current hero's sign under
 * headParent; it must run before show. show either opens the continue offer first or brings in the
 * bottom buttons and ads; when the continue screen is not up, it picks the hint, inner panel,
 * income and hire or battery hints from prevChests. openChest takes the front of the stored chest
 * queue, passes it to the chest screen and refreshes prevChests, and backFromChest returns to this
 * screen. The focus overrides add the chest counter as an extra focus target above the normal
 * focus list.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using GameToolkit.Localization;

public class EndScreen : GameScreen
{
    public SpriteText scoreLabel;
    public LocalizedEZGUILabel bestLabel;
    public SpriteText coinsLabel;
    public UIPanel newSign;
    public LevelProgress levelProgress;
    public ChestsCounter chestsCounter;
    public ChestScreen chestScreen;

    /// <summary>
    /// Chest count this screen works from: set in init and re-read from the stored queue after each
    /// opened chest. show and backFromChest use it to choose between the chest hint and the inner
    /// panel, and to gate the hire and battery hints.
    /// </summary>
    protected int prevChests;
    public ScaledObject newSignScl;
    public IncomeSign newIncome;
    public UIPanel hintPanel;
    public UIPanel innerPanel;
    public UIPanel hireHint;
    public UIPanel batteryHint;
    /// <summary>
    /// One-shot flag set by showHireHint; it is consumed only when prevChests is 0, so the hire
    /// hint waits until every chest is opened.
    /// </summary>
    protected bool shouldShowHire;

    public ContinueScreen continueScr;
    public UIPanel bottomButtons;
    /// <summary>
    /// When true, show opens the continue screen instead of the bottom buttons; hideContinueInner
    /// clears it.
    /// </summary>
    protected bool forContinue;
    protected GameObject head;
    public Transform headParent;
    
    /// <summary>
    /// Time.time of the last battery hint, used as a 60-second cooldown; starting at 0, no battery
    /// hint can appear before the first minute of play.
    /// </summary>
    protected float lastBatHint;

    public GameScreen noAds;
    public UIPanel leadsPanel;
    public LocalizedText bestLocalizedText;

    public FocusedButton chestsFocused;

    public GameObject chestSign;
    
    /// <summary>
    /// Set by init and cleared after the first interstitial request in show, so each init allows at
    /// most one request.
    /// </summary>
    protected bool canShowAd;

    public void init(int currentScore, int bestScore, int coins, float progressLeveLfactor, int startLevelIndex, int startScr, int endScr, int chests, bool showContinue)
    {
        forContinue = showContinue;
        scoreLabel.Text = currentScore.ToString();
        bestLabel.setLocalizedText((string)bestLocalizedText + ": " + bestScore);
        coinsLabel.Text = "+" + coins;
        // The target level is always startLevelIndex + 1, with progress measured between startScr
        // and endScr.
        levelProgress.setProgress(progressLeveLfactor, startLevelIndex, startLevelIndex + 1, startScr, endScr);
        this.prevChests = chests;
        chestsCounter.setChests(chests, this);
        // While the continue offer is pending, the chest counter and all hint panels stay hidden;
        // show's normal branch brings them back after hideContinueInner.
        if (showContinue)
        {
            chestsCounter.hide();
            innerPanel.Dismiss();
            hintPanel.Dismiss();
            hireHint.Dismiss();
            batteryHint.Dismiss();
        }
        // Removes the previous copy so repeated init calls do not pile up hero signs.
        if (head != null)
        {
            Destroy(head);
        }
        GameObject toCopy = GameEngine.instance.getCurrentPlayerData().heroSign;
        head = Instantiate(toCopy, headParent.transform.position, headParent.transform.rotation);
        head.transform.parent = headParent;
        // The copy's local scale is taken from the source's world scale.
        head.transform.localScale = toCopy.transform.lossyScale;


        if (chestSign != null)
        {
            chestSign.SetActive(false);
        }
        canShowAd = true;
    }

    /// <summary>
    /// Moves focus to the chest counter only while it is visible, and defocuses the current button
    /// so that only one item looks focused.
    /// </summary>
    protected override void focusUp()
    {
        if (chestsCounter.isVisible() && chestsFocused!=null)
        {
            chestsFocused.showFocus(true);
            chestSign.SetActive(true);
            defocus(currentFocusIndex);
        }
    }

    protected override void focusNext()
    {
        if (chestsFocused != null && chestsFocused.isFocused())
        {
            chestsFocused.showFocus(false);
        }
        base.focusNext();
    }

    protected override void focusPrev()
    {
        if (chestsFocused != null && chestsFocused.isFocused())
        {
            chestsFocused.showFocus(false);
        }
        base.focusPrev();
    }

    /// <summary>
    /// A press on the focused chest counter goes to that counter, then drops its focus; otherwise
    /// the base screen handles it.
    /// </summary>
    public override void handlePress()
    {
        if (chestsFocused != null && chestsFocused.isFocused())
        {
            chestsFocused.handlePress();
            chestsFocused.showFocus(false);
            return;
        }
        base.handlePress();
    }

    /// <summary>
    /// Clears the chest counter's focus and sign, then puts focus back on currentFocusIndex.
    /// </summary>
    protected override void focusDown()
    {
        if (chestsFocused != null)
        {
            chestSign.SetActive(false);
            chestsFocused.showFocus(false);
        }
        setFocus(currentFocusIndex);
    }

    public void showHireHint()
    {
        shouldShowHire = true;
        
    }

    IEnumerator scheduledHideHireHint(float t)
    {
        yield return new WaitForSeconds(t);
        hireHint.Dismiss();
    }

    public void updateBaterryForPlayer(ShopPlayer pl, bool unlocked, bool showHint = false)
    {
        int curBatteryUpgrade = GameEngine.instance.playerVals.getBatteryUpgradeForCharacter(pl.playerId, pl.initialBattery);
        int price = GameEngine.instance.upgradesManager.getNextBatteryUpgradePrice(curBatteryUpgrade);
    }

    /// <summary>
    /// The income sign stays hidden while the continue screen is showing.
    /// </summary>
    public void showNewIncome()
    {
        if (continueScr.isVisible())
            return;
        newIncome.show();
    }

    /// <summary>
    /// Hides the chest screen's own buttons before another chest is opened from within it.
    /// </summary>
    public void openNextChest()
    {
        chestScreen.bottomButtons.hide();
        openChest();
    }

    public void openChest()
    {
        SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
        hintPanel.Dismiss();
        Debug.Log("Open chest from end screen");
        List<int> chestsToOpen = GameEngine.instance.playerVals.getChestsToOpen();
        // Reads the front of the queue, so at least one queued chest is needed; an id of -1 skips
        // the treasure step, leaving building null so only coins are shown.
        int treasureId = chestsToOpen[0];

        TreasureBuilding building = null;
        if(treasureId != -1)
        {
            int curOwned = GameEngine.instance.playerVals.getOwnedTreasures(treasureId);
            Debug.Log("Current number: " + curOwned);
            building = GameEngine.instance.getTreasureBuilding(treasureId);
            // Once the owned count reaches GameEngine.secondLevelUpgrade, the chest screen gets no
            // building, but handleTreasureAchieved still runs.
            if(curOwned >= GameEngine.secondLevelUpgrade)
            {
                building = null;
            }
            GameEngine.instance.handleTreasureAchieved(treasureId);
            int newId = GameEngine.instance.getNewBuildingId();
            if (newId != -1)
            {
                newSign.BringIn();
                newSignScl.setScaling(true);
                StartCoroutine(scheduledShowNewIncome(0.3f));
            }
        }

        int[] coinsToShow = new int[3];
        // First amount is 5 + (int)(Random.value * 8): a value of 0.5 gives 9, the range is 5 to
        // 12, and 13 appears only when Random.value is exactly 1.
        coinsToShow[0] = 5 + (int)(Random.value * (13 - 5));
        for (int i = 1; i< 3; i++)
        {
            // Each other amount is 1 + (int)(Random.value * 5): 0.5 gives 3, the range is 1 to 5,
            // and 6 appears only at exactly 1.
            coinsToShow[i] = 1 + (int)(Random.value * (6 - 1)); 
        }
        chestScreen.show(building, coinsToShow, chestsToOpen.Count, false);

        // The opened chest is removed only after the chest screen is shown, so chestsToOpen.Count above
        // still includes it; the count is then re-read so prevChests matches the stored queue.
        GameEngine.instance.playerVals.removeFirstChest();
        int chestsLeft = GameEngine.instance.playerVals.getChestsToOpen().Count;
        prevChests = chestsLeft;
        chestsCounter.updateChests(chestsLeft);
        // The inner panel returns only once the queue is empty.
        if (chestsLeft == 0)
        {
            innerPanel.BringIn();
        }
        GameEngine.instance.onChestOpened();
    }

    protected IEnumerator scheduledShowNewIncome(float t)
    {
        yield return new WaitForSeconds(t);
        newIncome.show();
    }

    public void backFromChest()
    {
        //end screen
        chestScreen.hide();
        SoundEngine.getInstance().playUIClip(UIClipType.BACK);
        
        // After the final show, control passes to the final animation and the hint logic below is
        // skipped.
        if (chestScreen.isFinalShow())
        {
            GameEngine.instance.showFinalAnim();
            return;
        }
        
        if (shouldShowHire && prevChests == 0)
        {
            shouldShowHire = false;
            hireHint.BringIn();
            batteryHint.Dismiss();

        }else if (prevChests == 0 && !GameEngine.instance.playerVals.hasUpgradedBattery() && GameEngine.instance.playerVals.getTotalCoins() >= 10 && (Time.time - lastBatHint > 60))
        {
            lastBatHint = Time.time;
            hireHint.Dismiss();
            batteryHint.BringIn();
            
        }
    }

    public void upgradeBattery()
    {
        Debug.Log("Upgrrading battery");
        GameEngine.instance.upgradeBattery(GameEngine.instance.getCurrentPlayerData());
    }

   

    public override void hide()
    {
        base.hide();
        leadsPanel.Dismiss();
        hideNew();
        chestsCounter.hide();
        newIncome.hide();
        hireHint.Dismiss();
        batteryHint.Dismiss();
        chestScreen.hide();
        bottomButtons.Dismiss();
        continueScr.hide();
        noAds.hide();
    }
    public void hideContinue()
    {
        SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
        hideContinueInner();
    }

    public void hideContinueInner()
    {
        // forContinue must be false before show runs, or show would reopen the continue screen.
        continueScr.hide();
        forContinue = false;
        show();
        GameEngine.instance.submitScores(0.5f);
    }

    public override void show()
    {
        base.show();
        if (forContinue)
        {
            continueScr.show();
            newIncome.hide();
        }
        else
        {
            if (canShowAd)
            {
                GameEngine.instance.showInterstitialIfNeeded();
                canShowAd = false;
            }
            bottomButtons.BringIn();
            leadsPanel.BringIn();
            if (GameEngine.instance.shouldShowNowAds())
                noAds.show();
        }
        if(chestsFocused != null)
        {
            chestsFocused.showFocus(false);
        }
        if (chestSign != null)
        {
            chestSign.SetActive(false);
        }
        // The chest, income and hint handling runs only when the continue screen is not up.
        if (!continueScr.isVisible())
        {
            int newId = GameEngine.instance.getNewBuildingId();
            if (newId != -1)
            {
                newSign.BringIn();
                newSignScl.setScaling(true);
            }

            chestsCounter.setChests(prevChests, this);
            Debug.Log("Chests: " + prevChests);
            // The hint panel and the inner panel are opposites: 3 chests bring the hint in and
            // dismiss the inner panel, while 0 chests do the reverse.
            if (prevChests > 0)
            {
                hintPanel.BringIn();
            }
            else
            {
                hintPanel.Dismiss();
            }
            if (prevChests > 0)
            {
                innerPanel.Dismiss();
            }
            else
            {
                innerPanel.BringIn();
            }

            if (GameEngine.instance.getDailyIncome() > 0)
                newIncome.show();

            if (shouldShowHire && prevChests == 0)
            {
                shouldShowHire = false;
                hireHint.BringIn();
                batteryHint.Dismiss();
            }
            else if(!GameEngine.instance.playerVals.hasUpgradedBattery())
            {

                // Passes with 10 or more coins, or otherwise with a 40% chance; the cooldown still
                // applies, so with lastBatHint at 30 and Time.time at 80 the gap is 50 and no hint
                // appears.
                if (GameEngine.instance.playerVals.getTotalCoins() >=10 || Random.value<0.4f)
                {
                    if(Time.time - lastBatHint > 60)
                    {
                        lastBatHint = Time.time;
                        hireHint.Dismiss();
                        batteryHint.BringIn();
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Hides the new-building sign and stops its scaling, undoing what show and openChest turn on.
    /// </summary>
    public void hideNew()
    {
        newSign.Dismiss();
        newSignScl.setScaling(false);
    }

}
