/*
 * Calls the callback stored by init whenever a 2D trigger is entered, so init must run before any
 * collision.
 */
using UnityEngine;

public class BossHandler:MonoBehaviour
{
    protected OnActionDone onBoss;

    public void init(OnActionDone onCollided)
    {
        onBoss=onCollided;
    }

    void OnTriggerEnter2D(Collider2D collid)
    {
        Debug.Log("Handle collider "+Time.time);
        onBoss();//execute particular action
    }
}
