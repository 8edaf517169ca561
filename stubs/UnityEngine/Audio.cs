// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener: values held, nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool m_playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		// A clip with no data ends at once unless it loops.
		public bool isPlaying { get { return m_playing && clip != null && loop; } }

		public void Play() { m_playing = true; }
		public void PlayDelayed(float delay) { m_playing = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { m_playing = false; }
	}
}
