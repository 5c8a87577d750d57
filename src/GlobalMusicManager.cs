/*
 * Plays one of two assigned music sources at a time through static calls that go to the first
 * instance to wake. Each switch request replaces any running switch coroutine. A switch fades the
 * current source's volume to zero, stops it, then plays the new source and ramps it up to full
 * volume. m_MusicSource remembers what is playing, so asking again for the same music only
 * restores its volume.
 */
using UnityEngine;
using System.Collections;

public class GlobalMusicManager : MonoBehaviour {

    /// <summary>
    /// Seconds for a full 0-to-1 ramp; it uses Time.deltaTime, so a time scale of 0.5 stretches it
    /// to 1.2 real seconds and a time scale of 0 freezes it.
    /// </summary>
    private const float FADE_TIME = 0.6f;

    public AudioSource m_FrontendMusic;
    public AudioSource m_IngameMusic;

    /// <summary>
    /// Set only when a non-null source starts, so after a switch to null it still refers to the
    /// stopped source.
    /// </summary>
    private AudioSource m_MusicSource = null;
    private Coroutine m_MusicSwitchRoutine = null;

    private static GlobalMusicManager m_Instance = null;

	private void Awake () 
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    private void SwitchToAudioSource(AudioSource src)
    {
        if (m_MusicSwitchRoutine != null)
        {
            // A switch stopped mid-fade leaves the old source at a partial volume, and the next
            // fade-out starts from that value rather than from 1.
            StopCoroutine(m_MusicSwitchRoutine);
        }

        m_MusicSwitchRoutine = StartCoroutine(MusicSwitch(src));
    }

    private IEnumerator MusicSwitch(AudioSource src)
    {
        if (m_MusicSource == src)
        {
            // A switch stopped while fading this music leaves it playing at full volume.
            if (src != null)
            {
                src.volume = 1f;
            }
            m_MusicSwitchRoutine = null;
            yield break;
        }

        if (m_MusicSource != null)
        {
            // fade out first
            float vol = m_MusicSource.volume;
            while (vol > 0f)
            {
                // At 60 frames per second each step is about 0.0167 / 0.6 ≈ 0.028, so a fade from
                // 1 takes about 36 frames.
                vol -= Time.deltaTime / FADE_TIME;
                if (vol < 0f)
                {
                    vol = 0f;
                }

                m_MusicSource.volume = vol;
                yield return null;
            }

            m_MusicSource.Stop();
        }

        if (src != null)
        {
            m_MusicSource = src;
            m_MusicSource.Play();

            float vol = 0f;
            while (vol < 1f)
            {
                vol += Time.deltaTime / FADE_TIME;
                if (vol > 1f)
                {
                    vol = 1f;
                }

                m_MusicSource.volume = vol;
                yield return null;
            }
        }

        m_MusicSwitchRoutine = null;
    }

    public static void SwitchToFrontendMusic()
    {
        m_Instance.SwitchToAudioSource(m_Instance.m_FrontendMusic);
    }

    public static void SwitchToIngameMusic()
    {
        m_Instance.SwitchToAudioSource(m_Instance.m_IngameMusic);
    }
}
