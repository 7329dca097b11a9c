// Stands in for the Unity engine's rendering objects (Renderer, Material, Texture, Light, ParticleSystem): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object { }

	public class Texture : Object { }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
		Dictionary<string, Texture> textures = new Dictionary<string, Texture> { ["_MainTex"] = null };
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; m_name = shader?.name ?? ""; }
		public Material(Material source)
		{
			copyFrom(source);
			m_name = source.m_name;
		}
		void copyFrom(Material s)
		{
			shader = s.shader;
			colors = new Dictionary<string, Color>(s.colors); textures = new Dictionary<string, Texture>(s.textures);
			offsets = new Dictionary<string, Vector2>(s.offsets); scales = new Dictionary<string, Vector2>(s.scales);
		}
		internal override Object cloneAsset() => new Material(this) { m_name = m_name + "(Clone)" };
		internal Material instance() => new Material(this) { m_name = m_name + " (Instance)" };

		public bool HasProperty(string n) => colors.ContainsKey(n) || textures.ContainsKey(n);
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string n) => colors.TryGetValue(n, out Color c) ? c : default;
		public void SetColor(string n, Color c) => colors[n] = c;
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Texture GetTexture(string n) => textures.TryGetValue(n, out Texture t) ? t : null;
		public void SetTexture(string n, Texture t) => textures[n] = t;
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public Vector2 GetTextureOffset(string n) => offsets.TryGetValue(n, out Vector2 v) ? v : Vector2.zero;
		public void SetTextureOffset(string n, Vector2 v) { offsets[n] = v; if (!textures.ContainsKey(n)) textures[n] = null; }
		public Vector2 GetTextureScale(string n) => scales.TryGetValue(n, out Vector2 v) ? v : Vector2.one;
		public void SetTextureScale(string n, Vector2 v) { scales[n] = v; if (!textures.ContainsKey(n)) textures[n] = null; }
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		bool[] owned = new bool[0];

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		/// <summary>
		/// Counts only the enabled flag and the object's active state. In Unity, isVisible is true
		/// only while some camera renders the object.
		/// </summary>
		public bool isVisible => m_Enabled && gameObject.activeInHierarchy;

		void own(int i)
		{
			if (owned.Length != m_Materials.Length) owned = new bool[m_Materials.Length];
			if (!owned[i] && m_Materials[i] != null) m_Materials[i] = m_Materials[i].instance();
			owned[i] = true;
		}
		// material/materials give this renderer's own instances, cloned from the assigned ones on first access
		public Material material
		{
			get { if (m_Materials.Length == 0) return null; own(0); return m_Materials[0]; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; if (owned.Length > 0) owned[0] = false; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) own(i); return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); owned = new bool[m_Materials.Length]; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour { }

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		internal static void reset() => ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public class ParticleSystem : Component
	{
		[SerializeField] Color m_StartColor = Color.white;
		bool playing;
		public Color startColor { get => m_StartColor; set => m_StartColor = value; }
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (ParticleSystem p in systems(withChildren)) p.playing = true; }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (ParticleSystem p in systems(withChildren)) p.playing = false; }
		ParticleSystem[] systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
	}
}
