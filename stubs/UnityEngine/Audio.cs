// Stands in for the Unity engine's audio (AudioSource, AudioClip): state only, no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { m_name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		bool playing, paused;
		float playedFrom, playedBefore;

		/// <summary>
		/// Progress is timed from Time.unscaledTime scaled by the pitch's size, not from audio
		/// output as in Unity.
		/// </summary>
		float played => playedBefore + (playing ? (Time.unscaledTime - playedFrom) * System.Math.Abs(pitch) : 0);
		public bool isPlaying => playing && isActiveAndEnabled && clip != null && (loop || played < clip.length);

		public void Play()
		{
			if (!paused) playedBefore = 0;
			paused = false; playing = true; playedFrom = Time.unscaledTime;
		}
		public void Stop() { playing = paused = false; playedBefore = 0; }
		public void Pause() { if (!playing) return; playedBefore = played; playing = false; paused = true; }
	}
}
