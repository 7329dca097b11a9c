/*
 * Base for the player's visual model: subclasses supply playAnimation, and this class mirrors the
 * model for facing and scales a light to energy.
 */
using UnityEngine;
using Spine.Unity;

public abstract class PlayerModel:MonoBehaviour
{
    public ParticleSystem lampSystem;

    public Transform lightTr;

    public Transform referenceLightTransform;

    public abstract void playAnimation(ModelAnimation anim);

    protected Vector3 leftScale=new Vector3(1,1,1);

    protected Vector3 rightScale=new Vector3(-1,1,1);

    public virtual void applyDirection(CellDirection dir)
    {
        // Left-facing directions keep the unmirrored scale; every other direction flips x to -1.
        if(dir==CellDirection.BOTTOM_LEFT || dir==CellDirection.TOP_LEFT)
        {
            transform.localScale=leftScale;
        }
        else
        {
            transform.localScale=rightScale;
        }
    }
    
    public virtual void updateToEnergy(float factor)
    {
        // The square root brightens low energy: a factor of 0.25 gives a light scale of 0.5.
        factor=Mathf.Pow(factor,0.5f);
        lightTr.localScale=new Vector3(factor,factor,1);
    }

    void Update()
    {
        // The light follows the reference transform every frame.
        lightTr.position=referenceLightTransform.position;
    }

    public virtual void initForSkin(string skin){}

    public void setDead()
    {
        playAnimation(ModelAnimation.DIE);
    }
}
