/*
 * A tappable coin reward tied to one treasure building: show sets the amount and building, a click
 * claims the coins through GameEngine, and hide removes the bag.
 */
using UnityEngine;

public class CoinsBag : MonoBehaviour 
{
	
	public SpriteText coinsValue;

	public UIPanel panel;

	protected float lastPunchTime;

	protected float punchTimeout = 2f;

	protected Vector3 scalledUp = new Vector3(0.5f, 0.5f, 1);

	protected Vector3 rotUp = new Vector3(0f, 0f, 25f);

	protected float punchTime = 1f;

	protected bool collected;

    protected TreasureBuilding building;

    public void show(int coins, TreasureBuilding tres)
    {
        coinsValue.Text = coins.ToString();
        panel.BringIn();
        lastPunchTime = Time.time;
        building = tres;
    }

    public void handleClicked()
	{
		Debug.Log ("Clicked !" + Time.time);
		// The collected flag makes repeated clicks claim the coins only once.
		if (!collected)
        {
            GameEngine.instance.getCoinsFromTreasure(building);
            collected = true;
        }
	}

    protected void punch()
    {
        if((Time.time - lastPunchTime) >= punchTimeout)
        {
            PunchScale scale = new PunchScale();
            lastPunchTime = Time.time;

			scale.Start(gameObject, scalledUp, punchTime, 0.0f, startPunch, startPunch);

            PunchRotation rot = new PunchRotation();
            
            rot.Start(gameObject, rotUp, 2f, 0f, startPunch, startPunch);
        }
    }

    protected void startPunch(EZAnimation anim)
    {
        
    }

	void Update () 
    {
	
	}

    public void hide()
    {
        panel.Dismiss();
        // The delay leaves 0.3 s for the panel's dismiss before the object is removed.
        Destroy(gameObject, 0.3f);
    }
}
