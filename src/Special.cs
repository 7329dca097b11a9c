/*
 * A tappable bonus: every tap shows the panel and plays a sound, and reaching requiredTaps hands
 * it to the game engine and dismisses the panel.
 */
using UnityEngine;

public abstract class Special:MonoBehaviour
{
    public UIPanel panel;

    public int requiredTaps=3;

    public virtual void handleTapped()
    {
        panel.BringIn();
        // The counter is not reset, so taps after it reaches zero grab the special again.
        requiredTaps--;
        SoundEngine.getInstance().playEnvironmentEffect(EnvironmentEffect.SPIDER_NET);
        if(requiredTaps<=0)
        {
            handleSpecialGrabbed();
            panel.Dismiss();
        }
    }

    protected virtual void handleSpecialGrabbed()
    {
        GameEngine.instance.onSpecialTaken(this);
    }

    public abstract void show();
}
