// Stands in for the Unity engine's Screen and orthographic Camera conversions.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
	}

	/// <summary>
	/// Always treated as an orthographic, full-screen camera here; Unity's Camera also handles
	/// perspective projection and viewport rects.
	/// </summary>
	public class Camera : Behaviour
	{
		[SerializeField] float m_orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		public float orthographicSize { get => m_orthographicSize; set => m_orthographicSize = value; }
		public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width, (l.y / orthographicSize + 1f) * 0.5f * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var l = new Vector3((s.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (s.y / Screen.height * 2f - 1f) * orthographicSize, s.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.rotation * Vector3.forward);
	}
}
