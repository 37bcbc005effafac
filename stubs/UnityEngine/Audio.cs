// Stand-in for the Unity engine: AudioSource, AudioClip, AudioListener, AudioRolloffMode. Nothing is heard; a source plays from Play until Stop.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1
	}

	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1F;
		public float spatialBlend;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public bool playOnAwake = true;
		public bool loop;
		public float minDistance = 1F;
		public float maxDistance = 500F;

		[System.NonSerialized] bool m_Playing;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		// plays a clip over the current one without changing clip or isPlaying; nothing to keep here
		public void PlayOneShot(AudioClip clip)
		{
		}
	}
}
