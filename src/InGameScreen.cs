/*
 * Runs the in-game HUD: the time bar, score, enemy bar, tutorial panel, treasure tracking sign and
 * a princess help popup. Showing it sets the ambient light and turns on the engine's direct light;
 * hiding turns that light off again, whitens the ambient light and hides the child elements.
 * Collected-coin notices are spawned from a pool and returned one second later. The help popup is
 * rate-limited and hides itself after two seconds.
 */
using UnityEngine;
using System.Collections;

public class InGameScreen : GameScreen
{
	protected static string notifPool = "Notifications";

	public TimeBar timeBar;
	public SpriteText scoreLabel;
	public Transform coinsNotifPrefab;
	public EnemyBar enemyBar;
    public GameScreen tutorialTapPanel;
	public TrackSign trackingSign;
	public GameScreen princessHelp;

	/// <summary>
	/// Starting one timeout in the past lets the first help through. A call at Time.time 5 gives 65
	/// &gt; 60, so it shows; each later one needs more than 60 s since the last.
	/// </summary>
	protected float lastShowTime = -60;
	protected float showTimeout = 60;

	public void punchBar()
	{
		timeBar.punch();
	}

	public void showTutorial()
	{
		tutorialTapPanel.show();
	}

	public void hideTutorial()
	{
		if (tutorialTapPanel.isVisible())
			tutorialTapPanel.hide();
	}

	public void showTrackTreasure(Transform tr, Transform player)
	{
		trackingSign.addTrackedTransform(tr, player, this);
	}

	public void removeTrackedTreasure(Transform tr)
	{
		Debug.Log("Removing tracked item " + tr.gameObject.name + " " + Time.time);
		trackingSign.removeTrackedTransform(tr);
	}

	public void showEnemyBar()
	{
		Debug.Log("Show enemy stripe " + Time.time);
		enemyBar.updateStripe(1);
		enemyBar.show();
    }

    public void showEnemyValue(float val)
	{
		enemyBar.updateStripe(val);
	}

	public override void hide()
	{
		base.hide();
		enemyBar.hide();
		trackingSign.hide();
		princessHelp.hide();

		// hideTutorial checks visibility first, so it is skipped when the panel is already hidden.
		hideTutorial();

		RenderSettings.ambientLight = Color.white;
		GameEngine.instance.directLight.enabled = false;
        GameEngine.instance.guiController.hideWarning();
	}

	public override void show()
	{
		base.show();
		Debug.Log("SHOWING IN GAME SCREEN " + Time.time);

        RenderSettings.ambientLight = GameEngine.instance.ambientCl;
        GameEngine.instance.directLight.enabled = true;
	}

	public void showFirstHelp()
	{
        StartCoroutine(scheduledShowHelp(.5f));
	}

    IEnumerator scheduledShowHelp(float t)
    {
        yield return new WaitForSeconds(t);
        showPrincessHelp();
    }

	public void showCollected(int cois, Vector3 pos, Camera cam)
	{
		// pos is a screen point. Its z is the distance in front of cam, so a z of 0 puts the
		// notice on the camera's own plane.
		pos = cam.ScreenToWorldPoint(pos);
		Transform tr = PathologicalGames.PoolManager.Pools[notifPool].Spawn(coinsNotifPrefab);
		tr.position = pos;
		CoinsNotif notif = tr.GetComponent<CoinsNotif>();
		notif.showValue(cois);
		// The pooled instance is returned to the pool after one second rather than destroyed.
		StartCoroutine(scheduledDespawnNotif(tr, 1));
	}

	public void showPrincessHelp()
	{
		if (Time.time - lastShowTime > showTimeout)
		{
			lastShowTime = Time.time;
			princessHelp.show();
			StartCoroutine(scheduledHidePrincess(2));
		}
	}

	IEnumerator scheduledHidePrincess(float time)
	{
		yield return new WaitForSeconds(time);
		princessHelp.hide();
	}

	IEnumerator scheduledDespawnNotif(Transform tr, float t)
	{
		yield return new WaitForSeconds(t);
		PathologicalGames.PoolManager.Pools[notifPool].Despawn(tr);
	}

	public void updateBar(float val)
	{
		timeBar.updateStripe(val);
	}

	public void updateScore(int scr)
	{
		scoreLabel.Text = scr.ToString();
	}
}
