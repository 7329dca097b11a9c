// Stands in for the Unity engine's UnityEngine.UI (only imported by the game) and UnityEngine.SceneManagement (the scene's roots).
using System.Collections.Generic;

namespace UnityEngine.UI { internal class Placeholder { } }

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		// live scene (non-prefab) root objects in creation order
		public GameObject[] GetRootGameObjects()
		{
			var r = new List<GameObject>();
			foreach (GameObject g in UnityEngine.Scene.objects)
				if (!g.m_destroyed && !g.m_asset && g.m_transform.m_parent == null) r.Add(g);
			return r.ToArray();
		}
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene();
	}
}
