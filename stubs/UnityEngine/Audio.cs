// Stand-in for the Unity engine's AudioSource and AudioClip: no sound device; every audible play is recorded in Host.PlayedSounds by clip name.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; Record(clip); }
		public void PlayOneShot(AudioClip clip) { Record(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (volumeScale > 0f) Record(clip); }
		public void Stop() { playing = false; }

		void Record(AudioClip c)
		{
			if (c != null && !mute && volume > 0f) Host.PlayedSounds.Add(c.name);
		}
	}
}
