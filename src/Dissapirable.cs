/*
 * Plays a pooled disappear effect when consumed. The effect returns to the pool after its
 * hideTimeout, or at once when this object is cleared.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;

public class Dissapirable : DiggableObject {


	public Transform dissapearPrefab;
	public Vector3 dissapearDelta = new Vector3(0, 0, 0.1f);

	protected static string dissaparsPool = "Dissapears";

	protected DissapearObject dissapearObject;

	/// <summary>
	/// The effect is placed at this object's world position plus dissapearDelta, by default 0.1
	/// further along z, and then started.
	/// </summary>
	public void consume(Player pl, Environment env, CellDirection dir) {
		Transform t = PoolManager.Pools [dissaparsPool].Spawn (dissapearPrefab);
		dissapearObject = t.gameObject.GetComponent<DissapearObject> ();
        dissapearObject.transform.localPosition = this.transform.position + dissapearDelta;
        dissapearObject.consume(pl, env, dir);

        StartCoroutine(scheduledClearDissapear(dissapearObject.hideTimeout));
    }

    protected IEnumerator scheduledClearDissapear(float t)
    {
        yield return new WaitForSeconds(t);
        clearDissapear();
    }

    public override void clear()
    {
        clearDissapear();
    }

    /// <summary>
    /// Reparents to the pool root before despawning; nulling the reference makes a second call,
    /// such as the timed one after clear, do nothing.
    /// </summary>
    protected void clearDissapear()
    {
        if (dissapearObject != null) {
            dissapearObject.clear ();
            dissapearObject.transform.parent = PoolManager.Pools [dissaparsPool].transform;
            PoolManager.Pools [dissaparsPool].Despawn (dissapearObject.transform);
            dissapearObject = null;
        }
    }
}
