/*
 * Shop screen for characters. ElementsList calls updateState whenever the focused card changes,
 * and that choice drives which apply button shows, the battery bar and whether the battery upgrade
 * button is enabled. Update forwards touch to the list only while the screen is visible. Battery
 * upgrades go through GameEngine for the focused character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ShopScreen : GameScreen
{
    public GameObject[] applyButtons;

    public ElementsList list;

    public SpriteText unlockPrice;

    protected Color ambientCl;

    public BatteryBar bateryBar;

    protected Vector3 coinMargin = new Vector3(0.2f, 0.02f, 0);

    public SpriteText currentLiftDiscount;

    public Transform discountCoin;

    public SwitchObject znizka;

    public UpgradeBatteryButton upgradeButton;

    public SpriteText allCharsPrice;

    /// <summary>
    /// The enum's integer value indexes applyButtons, and exactly one button stays active.
    /// </summary>
    protected void setButton(ApplyButton button)
    {
        for (int i = 0; i < applyButtons.Length; i++)
        {
            applyButtons[i].SetActive(i == (int)button);
        }
    }


    public void showZnizka(float time)
    {
        StartCoroutine(scheduledShowZnizka(time));
    }

    protected IEnumerator scheduledShowZnizka(float time)
    {
        yield return new WaitForSeconds(time);
        znizka.show();
    }

    public override void show()
    {
        base.show();
        updateLiftDiscount();
        list.updateArrows();
    }

    public void updateLiftDiscount()
    {
        currentLiftDiscount.Text = "LIFT DISCOUNT: " + GameEngine.instance.getLiftDiscount();
        // Places the coin past the label's right edge plus coinMargin, taking the label as centred
        // on its transform.
        discountCoin.position = currentLiftDiscount.transform.position + Vector3.right * currentLiftDiscount.GetWidth(currentLiftDiscount.Text) / 2 + coinMargin;
    }

    public override void hide()
    {
        base.hide();
        znizka.hide();
        list.leftArrow.hide();
        list.rightArrow.hide();
    }

    public void init(int selectedId, List<ShopPlayer> players)
    {
        list.init(players, this);
    }

    void Update()
    {
        if (isVisible())
        {
            list.handleTouch();

            if (znizka.gameObject.activeInHierarchy)
            {
                znizka.handleSwitch();
            }
        }
    }


    protected void updateBatteryValue(int val, int prize, bool unlocked, bool showHint = false)
    {
        bateryBar.setValue(val, prize, unlocked, showHint);
    }

    public void upgradeBattery()
    {
        bateryBar.hideHint();
        GameEngine.instance.upgradeBattery(list.getFocused().getPlayer());
    }

    public void updateBattery()
    {
        updateBaterryForPlayer(list.getFocused().getPlayer(), list.getFocused().isUnlocked());
    }

    protected void hideBattery()
    {
        bateryBar.hide();
    }

    protected void showBattery()
    {
        if (!bateryBar.isVisible())
            bateryBar.show();
    }

    /// <summary>
    /// A pack shows BUY_PACK with no battery. A locked character unlocked by a like shows LIKE
    /// except on TV, where it falls back to BUY with the price. Only unlocked characters enable the
    /// upgrade button.
    /// </summary>
    public void updateState(ShopPlayer pl, bool selected, bool unlocked, int price, bool isPack = false)
    {
        if (isPack)
        {
            setButton(ApplyButton.BUY_PACK);
            hideBattery();
            upgradeButton.setEnabled(false);
        }
        else
        {
            showBattery();
            if (unlocked)
            {
                if (selected)
                {
                    setButton(ApplyButton.PLAY);
                }
                else
                {
                    setButton(ApplyButton.SELECT);
                }

                //start button battery upgrader

                upgradeButton.setEnabled(true);
            }
            else
            {
                if (pl.unlockedByLike && !GameEngine.instance.isTV())
                {
                    setButton(ApplyButton.LIKE);
                }
                else
                {
                    setButton(ApplyButton.BUY);
                    unlockPrice.Text = price.ToString();
                }

                //stop button
                upgradeButton.setEnabled(false);
            }

            updateBaterryForPlayer(pl, unlocked);
        }
    }

    /// <summary>
    /// The hint shows only when asked for and the player's coins cover the next upgrade price.
    /// </summary>
    public void updateBaterryForPlayer(ShopPlayer pl, bool unlocked, bool showHint = false)
    {
        int bValue = GameEngine.instance.playerVals.getBatteryUpgradeForCharacter(pl.playerId, pl.initialBattery);
        int prize = getBatteryUpgradePrize(bValue);
        updateBatteryValue(bValue, prize, unlocked, showHint && (GameEngine.instance.playerVals.getTotalCoins() >= prize));
    }

    protected int getBatteryUpgradePrize(int v)
    {
        return GameEngine.instance.upgradesManager.getNextBatteryUpgradePrice(v);
    }
}
