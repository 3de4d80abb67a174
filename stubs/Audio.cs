// Stand-in for the Unity engine: AudioSource and AudioClip keep their values; there is no sound device.
namespace UnityEngine
{
	/// <summary>A blank clip: a name and a length, no samples.</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		float playedTime;
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		/// <summary>Playing from Play() until Stop(), or until a clip that does not loop has run its length.</summary>
		public bool isPlaying { get { return playing && clip != null && (loop || playedTime < clip.length); } }

		public void Play() { playing = true; playedTime = 0f; }
		public void Stop() { playing = false; }

		void Update() { if (playing) playedTime += Time.unscaledDeltaTime; }
	}
}
