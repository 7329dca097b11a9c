/*
 * One card in the shop carousel. init builds the popularity backdrop and instantiates the
 * character model. It attaches MaterialSwitchers to the backdrop and to the model's first sprite,
 * which turn gray while the character is locked, and shows a lift-discount badge. updateGray sets
 * a target tint and slide from the card's distance to the centre, and Update then eases toward
 * that target over about a quarter second.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopElement : MonoBehaviour
{
    public GameObject[] backs;

    protected Vector3 modelScale = new Vector3(0.8f, 0.8f, 1f);
    public Transform modelPosition;

    protected GameObject model;

    protected PackedSprite currentBack;

    public SpriteText heroLabel;

    protected List<MaterialSwitcher> switchers;

    public Material grayScaleMaterial;

    protected bool unlocked;
    protected bool selected;

    protected int index;

    protected ShopPlayer player;

    private PackedSprite[] sprites;


    /// <summary>
    /// Each step of distance darkens RGB by 0.1 while alpha stays the same; distance 3 gives 0.7
    /// gray.
    /// </summary>
    protected Color stepColor = new Color(0.1f, 0.1f, 0.1f, 0f);
    protected Color destColor = Color.white;
    protected Color startColor;
    /// <summary>
    /// Easing progress from 0 to 1; it starts at 1 so nothing animates until updateGray.
    /// </summary>
    protected float startTime = 1f;

    public Transform innerContainer;

    public Transform leftPos;

    private Vector3 destPos;
    private Vector3 startPos;

    protected Color lockedLabel = new Color(0.72f, 0.72f, 0.72f);
    //showing additional lifts info

    public GameObject liftObject;
    public SpriteText liftDiscount;
    public Transform liftDelem;

    public Transform oneDigitPos;
    public Transform twoDigitPos;

    public Color unlockedCoinColor;

    public void init(ShopPlayer pl, bool unlockd, bool selectd, int ind)
    {
        if (GameEngine.instance.isTV())
        {
            // On TV the left-slide target moves 4 more units left.
            leftPos.localPosition = leftPos.localPosition + Vector3.left * 4;
        }

        player = pl;
        index = ind;

        heroLabel.Text = pl.playerName;

        activateBack(player.popularity);

        model = (GameObject)Instantiate(player.shopModel, modelPosition.position, Quaternion.identity);
        model.transform.parent = innerContainer;
        model.transform.localScale = modelScale;

        switchers = new List<MaterialSwitcher>();
        switchers.Add(currentBack.gameObject.AddComponent<MaterialSwitcher>());
        switchers.Add(model.GetComponentInChildren <PackedSprite>().gameObject.AddComponent<MaterialSwitcher>());
        
        if(pl.playerDiscount > 0)
        {
            liftObject.SetActive(true);
            liftDiscount.Text = "-" + pl.playerDiscount;

            // The digit count picks the anchor: 5 uses the one-digit position and 15 the two-digit
            // one.
            if(pl.playerDiscount.ToString().Length == 1)
            {//put at position one
                liftDelem.transform.position = oneDigitPos.position;
            }
            else
            {//put at position two;
                liftDelem.transform.position = twoDigitPos.position;
            }
        }
        else
            liftObject.SetActive(false);

        for (int i = 0; i < switchers.Count; i++)
        {
            switchers[i].init(grayScaleMaterial);
        }


        setUnlocked(unlockd, selectd);

        // The sprites are gathered after the model is spawned. updateGray reads sprites[0], so
        // init must run first.
        sprites = GetComponentsInChildren<PackedSprite>();
    }

    /// <summary>
    /// Cards left of centre slide to leftPos; the centred card and cards to its right return to the
    /// origin.
    /// </summary>
    public void updateGray(int str, bool left)
    {
        destColor = Color.white - ((float)str) * stepColor;
        startTime = 0f;
        startColor = sprites[0].Color;
        startPos = innerContainer.localPosition;

        if (left)
        {
            destPos = leftPos.localPosition;
        }
        else
        {
            destPos = new Vector3(0, 0, 0);
        }

    }

    /// <summary>
    /// t grows by 4 × deltaTime, so the blend takes about 0.25 s. Color.Lerp and Vector3.Lerp clamp
    /// t, so an overshoot on the last frame lands exactly on the target.
    /// </summary>
    private void updateColor()
    {
        if (startTime < 1f)
        {
            startTime = startTime + Time.deltaTime * 4;
            Color currColor = Color.Lerp(startColor, destColor, startTime);

            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].SetColor(currColor);
            }

            innerContainer.localPosition = Vector3.Lerp(startPos, destPos, startTime);
        }
    }

    void Update()
    {
        updateColor();
    }


    public bool isPack()
    {
        return player.isPack();
    }

    public ShopPlayer getPlayer()
    {
        return player;
    }

    public bool isSelected()
    {
        return selected;
    }

    public bool isUnlocked()
    {
        return unlocked;
    }


    /// <summary>
    /// Locked cards get a dimmer label and grayscale materials.
    /// </summary>
    public void setUnlocked(bool un, bool sl)
    {
        unlocked = un;
        selected = sl;


        if (unlocked)
        {
            heroLabel.SetColor(Color.white);
        }
        else
        {
            heroLabel.SetColor(lockedLabel);
        }


        for (int i = 0; i < switchers.Count; i++)
        {
            switchers[i].setGrayScale(unlocked ? false : true);
        }
    }


    public void setSelected(bool sel)
    {
        selected = sel;
    }

    /// <summary>
    /// Unlocking also clears the selected flag; selection is set separately through setSelected.
    /// </summary>
    public void handleUnlocked()
    {
        setUnlocked(true, false);
    }

    /// <summary>
    /// The popularity's integer value must index into backs, because init uses currentBack right
    /// after this call.
    /// </summary>
    protected void activateBack(ElementPopularity pop)
    {
        for (int i = 0; i < backs.Length; i++)
        {
            if (i == (int)pop)
            {
                currentBack = backs[i].GetComponent<PackedSprite>();
                backs[i].SetActive(true);
            }
            else
            {
                backs[i].SetActive(false);
            }
        }
    }

}
