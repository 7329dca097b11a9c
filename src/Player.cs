/*
 * The player character's state: energy, gold, movement state, equipped pickaxe and special items,
 * plus reactions to collisions. Moves go through the base mover; every move first stores
 * destinationCell, because the move-finished callback reports that cell to the Environment. Energy
 * changes always end by scaling the darken overlay and the model's light to current divided by max
 * energy. Collisions with falling items are absorbed first by the stone helmet, then by the lava
 * mask, and otherwise kill the player through the Environment. Delayed animations are checked
 * again when they fire, so later state changes win.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player:CelledMovable
{
    public PlayerModel playerModel;

    protected Environment environment;

    /// <summary>
    /// The energy values start at 10, and init scales both by the character's battery upgrade.
    /// </summary>
    protected float currentEnergy=10;

    protected float maxEnergy=10;

    protected float currentGold;

    public Darken darken;

    protected PlayerState playerState;

    protected Cell destinationCell;

    protected float digAnimTimeout=1.5f;

    protected float moveAnimTimeout=1.5f;

    protected float fallingSpeed=8;

    protected float slidingSpeed=6;

    public Rigidbody2D rigid;

    public GameObject deadCollid;

    protected bool immortal;

    protected int currentOutfit;

    public AnimationDefine[] outfitAnims;

    protected UnlockedItem currentPickaxe;

    /// <summary>
    /// Specials selected for this run; specialTypes is a copy of their types, so using up a special
    /// removes it from that copy only.
    /// </summary>
    protected List<UnlockedItem> its;

    protected List<UpgradeItemType> specialTypes;

    /// <summary>
    /// The item that broke the lava mask; a later hit from that same item is absorbed instead of
    /// killing the player.
    /// </summary>
    protected InnerItem helmetCrashItem;

    public string[] outfitsSkins={"normall","krolik"};

    protected ShopPlayer playerData;

    public GameObject lightObject;

    protected float coinsModifier=1;

    public void init(Environment env,ShopPlayer shPl)
    {
        base.init();
        playerData=shPl;
        initAnims(playerData);

        environment=env;
        // Battery is a percentage-like value around 50: an upgrade value of 75 gives 10 * 75/50 =
        // 15 max energy.
        maxEnergy=maxEnergy*(GameEngine.instance.playerVals.getBatteryUpgradeForCharacter(shPl.playerId,shPl.initialBattery)/50.0f);
        currentEnergy=maxEnergy;
        // Must be set before any move so that moveDone reports each arrival to the environment.
        setMoveFinishedHandler(moveDone);
        playerModel.playAnimation(ModelAnimation.IDLE);
        currentPickaxe=GameEngine.instance.getSelectedPickaxe();
        its=GameEngine.instance.getSelectedSpecials();
        initSpecialsList();

    }

    public void turnLight(bool li)
    {
        lightObject.SetActive(li);
    }

    /// <summary>
    /// For any skin other than the default, every outfit animation switches to the shop skin,
    /// except entries already using the skin held in secretSkin.
    /// </summary>
    protected void initAnims(ShopPlayer shPlayer)
    {
        string secretSkin="duch";
        if(shPlayer.skinName!="normall")
        {
            for(int i=0;i<outfitAnims.Length;i++)
            {
                if(outfitAnims[i].animSkin!=secretSkin)
                    outfitAnims[i].animSkin=shPlayer.skinName;
            }
        }
        playerModel.initForSkin(shPlayer.skinName);
    }

    protected void initSpecialsList()
    {
        specialTypes=new List<UpgradeItemType>();
        foreach(UnlockedItem it in its)
            specialTypes.Add(it.upgradeItemType);
    }

    public bool hasPickAxe()
    {
        return currentPickaxe!=null;
    }

    public UpgradeItemType getPickAxeType()
    {
        if(currentPickaxe!=null)
            return currentPickaxe.upgradeItemType;
        return UpgradeItemType.NONE;
    }

    public InnerItem getInnerItem()
    {
        return helmetCrashItem;
    }

    public bool hasCellHelmet()
    {
        return specialTypes.Contains(UpgradeItemType.MASK_LAVA_EXPLOSION);
    }

    public InnerItem getHelmetCrashedItem()
    {
        return helmetCrashItem;
    }

    public void clearHelmetCrashItem()
    {
        helmetCrashItem=null;
    }

    /// <summary>
    /// Called with null, this also forgets the recorded crash item; after either kind of call,
    /// hasCellHelmet is false.
    /// </summary>
    public void removeCellHelmet(InnerItem it)
    {
        Debug.Log("Removing cell helmet :"+Time.time);
        if(it!=null)
            Debug.Log("Crashed item :"+it.gameObject.name);
        helmetCrashItem=it;
        if(specialTypes.Contains(UpgradeItemType.MASK_LAVA_EXPLOSION))
            specialTypes.Remove(UpgradeItemType.MASK_LAVA_EXPLOSION);
    }

    public void changeOutfit(Outfits outfit)
    {
        playerModel.playAnimation(ModelAnimation.IDLE);
    }

    

    public void hide()
    {
        darken.makeDark();
    }

    /// <summary>
    /// Clamped to maxEnergy; decreaseEnergy clamps at 0 in the same way, so the factor stays within
    /// 0 to 1.
    /// </summary>
    public void increaseEnergy(float f)
    {
        currentEnergy+=f;
        if(currentEnergy>maxEnergy)
        {
            currentEnergy=maxEnergy;
        }
        updateToEnergy();
    }

    protected void updateToEnergy()
    {
        // E.g. 5 of 10 energy gives 0.5 for both the darkness overlay and the model's light.
        float factor=currentEnergy/maxEnergy;
        darken.updateToFactor(factor);
        playerModel.updateToEnergy(factor);
    }

    void OnTriggerEnter2D(Collider2D collid)
    {
        InnerItem collidedItem=collid.transform.GetComponentInParent<InnerItem>();
        // Only live, not-yet-destroyed items on physics layer 14 count, and only while the player
        // is alive and not immortal.
        if(collidedItem!=null && !collidedItem.isDestroyed() && isAlive() && !immortal && collid.gameObject.layer == 14)
        {
            // The stone helmet is used up and destroys the item, taking priority over the lava
            // mask.
            if(specialTypes.Contains(UpgradeItemType.HELM_STONE))
            {
                specialTypes.Remove(UpgradeItemType.HELM_STONE);
                collidedItem.handleDestroyed();
            }
            else
            {
                Debug.Log("Has collided player: "+collid.gameObject.name+" "+collidedItem.gameObject.name+" "+Time.time+" "+collid.transform.position+" "+collid.enabled);
                 
                InnerItem parentItem=collid.gameObject.GetComponentInParent<InnerItem>();
                Debug.Log("Par is: "+parentItem.gameObject.name);
                // The lava mask, or a repeat hit from the item that broke it, is absorbed;
                // removeCellHelmet(null) also clears the stored crash item.
                if(hasCellHelmet() || (parentItem!=null && parentItem==getHelmetCrashedItem()))
                {
                    Debug.Log("Has helmet "+Time.time);
                    removeCellHelmet(null);
                }
                else
                {
                    Debug.Log("Handling died "+Time.time);
                    environment.handleDied(this,collidedItem);
                }
            }
        }
        else if(collidedItem==null)
        {
            CaveEnemy cEnemy=collid.gameObject.GetComponentInParent<CaveEnemy>();
            if(cEnemy!=null && isAlive() && !immortal)
            {
                environment.handleDied(this,collidedItem);
            }
        }
    }

    public void setImmortal()
    {
        immortal=true;
    }

    public void playImprisoned(CellDirection dir)
    {
        Debug.Log("Imprisoned! "+Time.time);
        applyDirection(dir);
        playerModel.playAnimation(ModelAnimation.SPIDERNET);
        playerState=PlayerState.IMPRISONED;
        StartCoroutine(scheduledPlayPanic(0.4f));
    }

    public void decreaseEnergy(float v)
    {
        currentEnergy-=v;
        if(currentEnergy<0)
        {
            currentEnergy=0;
        }
        updateToEnergy();
    }

    public float getMaxEnergy()
    {
        return maxEnergy;
    }

    public float getEnergy()
    {
        return currentEnergy;
    }

    /// <summary>
    /// Gold is kept as a float scaled by coinsModifier, and getGold rounds it to the nearest int.
    /// </summary>
    public void increaseGold(int g)
    {
        currentGold+=g*coinsModifier;
    }

    public int getGold()
    {
        return Mathf.RoundToInt(currentGold);
    }

    public void setGold(int gl)
    {
        currentGold=gl;
    }

    protected void moveDone()
    {
        environment.onPlayerMoved(this,destinationCell);
    }

    /// <summary>
    /// The animation is skipped if the player has since started moving, died or been imprisoned, so
    /// it never overrides a newer state.
    /// </summary>
    protected IEnumerator scheduledPlayAnim(float t,ModelAnimation an)
    {
        yield return new WaitForSeconds(t);
        if(!isMoving() && isAlive() && !isImprisoned()) 
            playerModel.playAnimation(an);
    }


    /// <summary>
    /// Only falling and sliding block input; an imprisoned player can still move, and moveToCell
    /// releases the net.
    /// </summary>
    public bool canMove()
    {
        return playerState!=PlayerState.FALLING && playerState!=PlayerState.SLIDING;
    }

    public void setCanMove()
    {
        playerState=PlayerState.NORMAL;
        playerModel.playAnimation(ModelAnimation.IDLE);
    }

    public void setState(PlayerState st)
    {
        playerState=st;
    }

    protected bool isImprisoned()
    {
        return playerState==PlayerState.IMPRISONED;
    }

    /// <summary>
    /// Panic plays only if the player is still caught and standing still when the delay ends.
    /// </summary>
    protected IEnumerator scheduledPlayPanic(float t)
    {
        yield return new WaitForSeconds(t);
        if(!isMoving() && isAlive() && isImprisoned())
            playerModel.playAnimation(ModelAnimation.PANIC);
    }


    public void digInPlace(CellDirection dir)
    {
        applyDirection(dir);
        playerModel.playAnimation(ModelAnimation.DIG);
        StartCoroutine(scheduledPlayAnim(digAnimTimeout,ModelAnimation.IDLE));
    }

    /// <summary>
    /// destinationCell is stored before the base move starts so the finished callback reports the
    /// right cell.
    /// </summary>
    public override void moveToCell(Cell cl,CellDirection dir)
    {
        destinationCell=cl;
        base.moveToCell(cl,dir);
        applyDirection(dir);
        playerModel.playAnimation(ModelAnimation.DIG);
        if(isImprisoned())
            playerState=PlayerState.NORMAL;
    }

    public void setSlide(Cell cl,CellDirection dir)
    {
        destinationCell=cl;
        applyDirection(dir);
        move(cl.transform.position,slidingSpeed);
        // Repeated slide calls only retarget the move; the animation and scream play once, when
        // the state first becomes SLIDING.
        if(playerState!=PlayerState.SLIDING)
        {
            playerModel.playAnimation(ModelAnimation.SLIDE);
            playerState=PlayerState.SLIDING;
            SoundEngine.getInstance().playPlayerEffect(PlayerEffect.SCREAMY);
        }
    }

    public void setFallingDown(Cell cl)
    {
        destinationCell=cl;
        move(cl.transform.position,fallingSpeed);
        playFallingAnimation();
    }

    /// <summary>
    /// Like sliding, the animation and sound fire only on the change into FALLING.
    /// </summary>
    public void playFallingAnimation()
    {
        if(playerState!=PlayerState.FALLING)
        {
            playerModel.playAnimation(ModelAnimation.FALLING);
            playerState=PlayerState.FALLING;
            SoundEngine.getInstance().playPlayerEffect(PlayerEffect.SCREAMY);
        }
    }

    public void setWatchLeft(bool left)
    {
        applyDirection(left?CellDirection.BOTTOM_LEFT:CellDirection.BOTTOM_RIGHT);
    }

    public void fillEnergy()
    {
        currentEnergy=maxEnergy;
        updateToEnergy();
    }

    protected override void applyDirection(CellDirection dir)
    {
        // The model and the base are updated only when the facing actually changes.
        if(dir!=currentMoveDirection)
        {
            playerModel.applyDirection(dir);
            base.applyDirection(dir);
        }
    }

    protected override void Update()
    {
        base.handleMove();
        // After death the remaining energy drains at 0.75 * maxEnergy per second, so a full
        // 10-energy battery empties in about 1.33 s.
        if(!alive && currentEnergy>0)
        {
            decreaseEnergy(Time.deltaTime*maxEnergy*0.75f);
        }
    }

    public override void setDead()
    {
        base.setDead();
        playerModel.setDead();
        // Physics takes over 0.7 s after the death animation starts: the body turns dynamic and
        // the dead collider is enabled.
        StartCoroutine(scheduledActivateRigid(0.7f));
    }


    protected IEnumerator scheduledActivateRigid(float t)
    {
        yield return new WaitForSeconds(t);
        rigid.bodyType=RigidbodyType2D.Dynamic;
        deadCollid.gameObject.SetActive(true);
    }

}
