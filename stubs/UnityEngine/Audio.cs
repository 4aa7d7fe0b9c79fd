// Stand-in for Unity's UnityEngine.AudioSource and AudioClip. Nothing is heard: a source keeps time
// while it plays and records what it played.
// Host: AudioClip.length is settable; AudioSource.played lists every clip given to Play (its clip) or
// PlayOneShot, in order, and AudioSource.oneShotVolumes the volume scale of each PlayOneShot.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		[SerializeField] float clipLength = 1f;

		public float length { get { return clipLength; } set { clipLength = value; } }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip sourceClip;
		[SerializeField] float sourceVolume = 1f;
		[SerializeField] float sourcePitch = 1f;
		[SerializeField] bool sourceLoop;
		[SerializeField] bool sourcePlayOnAwake = true;
		[SerializeField] bool sourceIgnoreListenerVolume;
		bool playing, paused;
		float playTime;
		List<AudioClip> playedClips;
		List<float> oneShots;

		public AudioClip clip { get { return sourceClip; } set { sourceClip = value; } }
		public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }
		public float pitch { get { return sourcePitch; } set { sourcePitch = value; } }
		public bool loop { get { return sourceLoop; } set { sourceLoop = value; } }
		public bool playOnAwake { get { return sourcePlayOnAwake; } set { sourcePlayOnAwake = value; } }
		public bool ignoreListenerVolume { get { return sourceIgnoreListenerVolume; } set { sourceIgnoreListenerVolume = value; } }

		public List<AudioClip> played { get { return playedClips ?? (playedClips = new List<AudioClip>()); } }
		public List<float> oneShotVolumes { get { return oneShots ?? (oneShots = new List<float>()); } }

		// True while the clip given to Play runs: until its end (at pitch 1, its length), forever if looping.
		public bool isPlaying { get { return playing && !paused; } }

		// A disabled source, or one on an inactive object, plays nothing.
		bool CanPlay()
		{
			if (enabled && gameObject.activeInHierarchy) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		// Starts the clip from the beginning, or resumes it after Pause. Nothing plays without a clip.
		public void Play()
		{
			if (sourceClip == null || !CanPlay()) return;
			if (!(playing && paused)) playTime = 0f;
			playing = true;
			paused = false;
			played.Add(sourceClip);
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !CanPlay()) return;
			played.Add(clip);
			oneShotVolumes.Add(volumeScale);
		}

		public void Pause()
		{
			if (playing) paused = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			playTime = 0f;
		}

		void OnEnable()
		{
			if (sourcePlayOnAwake && sourceClip != null) Play();
		}

		void Update()
		{
			if (!playing || paused || sourceClip == null) return;
			playTime += Time.deltaTime * Mathf.Abs(sourcePitch);
			if (playTime >= sourceClip.length)
			{
				if (!sourceLoop) Stop();
				else playTime = sourceClip.length > 0f ? playTime % sourceClip.length : 0f;
			}
		}
	}
}
