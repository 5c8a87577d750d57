// Stand-in for Unity's audio module: sources keep play state against the clock, mixers keep parameters; no sound.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public AudioMixerGroup outputAudioMixerGroup;
		// Play state in unscaled time (audio ignores Time.timeScale); a non-looping clip runs out at m_EndTime.
		// Play on Awake counts from creation (no messages reach a Behaviour here), decided when first used.
		[NonSerialized] private bool m_Init, m_Playing, m_Paused;
		[NonSerialized] private float m_Created = Time.unscaledTime, m_EndTime, m_OneShotEnd;

		private static float Now { get { return Time.unscaledTime; } }
		private float ClipTime(AudioClip c) { return c.length / Mathf.Max(Mathf.Abs(pitch), 0.01f); }
		private void Init()
		{
			if (m_Init) return;
			m_Init = true;
			if (playOnAwake && clip) { m_Playing = true; m_EndTime = m_Created + ClipTime(clip); }
		}

		public bool isPlaying
		{
			get
			{
				Init();
				if (m_Playing && !m_Paused && clip && (loop || Now < m_EndTime)) return true;
				return Now < m_OneShotEnd;
			}
		}

		public void Play()
		{
			m_Init = true; m_Playing = clip && isActiveAndEnabled; m_Paused = false;
			if (m_Playing) m_EndTime = Now + ClipTime(clip);
		}
		public void Stop() { m_Init = true; m_Playing = m_Paused = false; m_OneShotEnd = 0f; }
		public void Pause() { Init(); m_Paused = m_Playing; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f)
		{
			if (c) m_OneShotEnd = Mathf.Max(m_OneShotEnd, Now + ClipTime(c));
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
		public string path { get; internal set; }
	}

	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
		private readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();

		// Host setup (the mixer asset's group tree): adds the group at a path such as "Master/SoundFX/Weapons", parents first.
		public AudioMixerGroup AddGroup(string path)
		{
			int cut = path.LastIndexOf('/');
			if (cut > 0) AddGroup(path.Substring(0, cut));
			AudioMixerGroup g = m_Groups.Find(x => x.path == path);
			if (g == null) m_Groups.Add(g = new AudioMixerGroup { name = path.Substring(cut + 1), path = path, audioMixer = this });
			return g;
		}

		// Groups whose path contains subPath, in tree order (the named group before its children).
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			return m_Groups.FindAll(g => g.path.IndexOf(subPath ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
		}

		public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return m_Params.TryGetValue(name, out value); }
	}
}
