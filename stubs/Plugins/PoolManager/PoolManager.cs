// Stands in for PoolManager (PathologicalGames): SpawnPool components register by name in PoolManager.Pools; a pool
// reuses despawned instances of a prefab or instantiates new ones, and with culling on (setCulling, the game's own
// addition) keeps at most the given number of despawned instances of each prefab, destroying the rest.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static SpawnPoolsDict Pools { get; } = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key] { get { return pools[key]; } }

		internal void add(SpawnPool p) { pools[p.poolName] = p; }
		internal void remove(SpawnPool p) { if (pools.TryGetValue(p.poolName, out SpawnPool q) && ReferenceEquals(p, q)) pools.Remove(p.poolName); }
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);
		readonly HashSet<Transform> spawned = new HashSet<Transform>(ReferenceEqualityComparer.Instance);
		bool culling;
		int cullAbove;

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
			PoolManager.Pools.add(this);
		}

		void OnDestroy() { PoolManager.Pools.remove(this); }

		List<Transform> despawnedOf(Transform prefab)
		{
			if (!despawned.TryGetValue(prefab, out List<Transform> list)) despawned[prefab] = list = new List<Transform>();
			list.RemoveAll(t => t == null);
			return list;
		}

		public Transform Spawn(Transform prefab)
		{
			List<Transform> list = despawnedOf(prefab);
			Transform inst;
			if (list.Count > 0)
			{
				inst = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
			}
			else
			{
				inst = Instantiate(prefab);
				prefabOf[inst] = prefab;
			}
			inst.parent = transform;
			inst.gameObject.SetActive(true);
			spawned.Add(inst);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance))
			{
				Debug.LogWarning(poolName + ": " + instance.name + " was not spawned by this pool");
				return;
			}
			instance.gameObject.SetActive(false);
			List<Transform> list = despawnedOf(prefabOf[instance]);
			list.Add(instance);
			cull(list);
		}

		public bool IsSpawned(Transform instance) { return instance != null && spawned.Contains(instance); }

		public void setCulling(bool flag, int n)
		{
			culling = flag;
			cullAbove = n;
			foreach (Transform prefab in new List<Transform>(despawned.Keys)) cull(despawnedOf(prefab));
		}

		/// <summary>
		/// Extra despawned instances are destroyed at once here, on each Despawn or setCulling
		/// call, oldest first; PoolManager's own culling removes them in a later pass after a
		/// delay.
		/// </summary>
		void cull(List<Transform> list)
		{
			while (culling && list.Count > cullAbove)
			{
				prefabOf.Remove(list[0]);
				Destroy(list[0].gameObject);
				list.RemoveAt(0);
			}
		}
	}
}
