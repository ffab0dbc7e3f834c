// Stand-in for the Unity 4 engine: AudioSource and AudioClip record what plays; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

	public class AudioClip : Object
	{
		public float length { get; internal set; } = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public float maxDistance = 500;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		bool playing;
		float startedAt;

		// A clip that does not loop ends after its length (in real time).
		public bool isPlaying => playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);

		public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);

		internal override void OnEnabledChanged(bool on)
		{
			if (on && playOnAwake && clip != null) Play();
			else if (!on) Stop();
		}
	}
}
