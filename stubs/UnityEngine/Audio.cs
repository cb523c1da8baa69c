// Plain stand-in for the Unity engine (which is not rebuilt here): audio sources and clips, silent, keeping what was asked of them.
namespace UnityEngine
{
	// A silent placeholder clip of 1 s unless a scene gives another length.
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float maxDistance = 500f;
		public bool loop;
		public AudioClip lastOneShot;
		public int oneShotCount;
		AudioClip playing;
		float endTime;

		// Playing from Play until the clip's length has passed (or Stop, or another clip is set).
		public bool isPlaying
		{
			get { return enabled && playing != null && ReferenceEquals(playing, clip) && (loop || Time.time < endTime); }
		}

		public void Play()
		{
			playing = clip;
			if (clip != null) endTime = Time.time + clip.length;
		}

		public void Stop() { playing = null; }

		public void PlayOneShot(AudioClip clip)
		{
			lastOneShot = clip;
			oneShotCount++;
		}
	}
}
