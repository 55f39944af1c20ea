// Stand-in for the Unity engine's AudioSource and AudioClip: no sound device; every play is recorded in Host.PlayedSounds by clip name.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public void Play() { Record(clip); }
		public void PlayOneShot(AudioClip clip) { Record(clip); }
		public void Stop() { }

		void Record(AudioClip c)
		{
			if (c != null) Host.PlayedSounds.Add(c.name);
		}
	}
}
