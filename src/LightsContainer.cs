/*
 * Spawns light objects from the "Lights" pool at given positions, parents them under this object
 * and records them; init must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class LightsContainer : MonoBehaviour 
{
	protected static string lightsPool = "Lights";

	protected List<Transform> lights;

	public void init()
	{
		lights = new List<Transform>();
	}

	public void spawnLight(Vector3 position, Transform prefab)
	{
		Transform nLight = PoolManager.Pools[lightsPool].Spawn(prefab);
		nLight.position = position;
		nLight.parent = this.transform;
		lights.Add(nLight);
	}
}
