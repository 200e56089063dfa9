// Stand-in for the Unity engine's AudioClip, AudioSource and AudioListener: nothing is heard; a source plays for its clip's length in real time.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		/// <summary>
		/// The channels, _3D and stream arguments are ignored here and no sample data is kept; in
		/// Unity they set the clip's channel count, 3D playback and streaming.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.frequency = frequency;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		double m_StartTime;
		bool m_Playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public bool loop { get; set; }

		public AudioSource() { volume = 1f; }

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.s_Realtime;
		}

		public void Stop() { m_Playing = false; }

		public bool isPlaying
		{
			get
			{
				return m_Playing && clip != null && enabled && gameObject.activeInHierarchy && (loop || Time.s_Realtime - m_StartTime < clip.length);
			}
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; }

		static AudioListener() { volume = 1f; }
	}
}
