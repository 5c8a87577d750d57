/*
 * Pushes volume and pitch values into exposed parameters of one master AudioMixer through a static
 * reference to the first instance. Start applies the saved music, voice and SFX volumes through
 * the same setters that write volumes back to persistent data, so on startup the data re-stores
 * values it already held.
 */
using UnityEngine;
using UnityEngine.Audio;

public class GlobalAudioMixerManager : MonoBehaviour
{
	public AudioMixer m_MasterAudioMixer;

	protected static GlobalAudioMixerManager m_Instance = null;

	void Awake()
	{
		// Only the first instance to wake becomes the static one; later copies stay alive but are
		// ignored by every static call.
		if(m_Instance == null)
		{
			m_Instance = this;
		}
	}

	void Start()
	{
		PersistentData data = PersistentDataManager.GetData();
		SetGlobalMusicVolume(data.VolumeMusicGet());
		SetGlobalVoiceVolume(data.VolumeVoiceGet());
		SetGlobalSFXVolume(data.VolumeSFXGet());
	}

	public static AudioMixer GetMixer()
	{
		return m_Instance.m_MasterAudioMixer;
	}

	public static void SetGlobalSFXPitch(float pitch)
	{
		// Setters do nothing until an instance has woken, so calls made before Awake are dropped
		// rather than queued; Unity's Object bool check also treats a destroyed instance as
		// absent.
		if(m_Instance)
		{
			AudioMixerGroup[] groups = m_Instance.m_MasterAudioMixer.FindMatchingGroups("Master/SoundFX");
			// Pitch is applied to the mixer only and is not saved, unlike the three volume
			// setters.
			groups[0].audioMixer.SetFloat("SoundFXPitch", pitch);
		}
	}

	public static void SetGlobalMusicVolume(float vol)
	{
		if(m_Instance)
		{
			AudioMixerGroup[] groups = m_Instance.m_MasterAudioMixer.FindMatchingGroups("Master/Music");
			groups[0].audioMixer.SetFloat("MusicVolume", vol);
			PersistentDataManager.GetData().VolumeMusicSet(vol);
		}
	}

	public static void SetGlobalSFXVolume(float vol)
	{
		if(m_Instance)
		{
			AudioMixerGroup[] groups = m_Instance.m_MasterAudioMixer.FindMatchingGroups("Master/SoundFX");
			groups[0].audioMixer.SetFloat("SoundFXVolume", vol);
			PersistentDataManager.GetData().VolumeSFXSet(vol);
		}
	}

	public static void SetGlobalVoiceVolume(float vol)
	{
		if(m_Instance)
		{
			AudioMixerGroup[] groups = m_Instance.m_MasterAudioMixer.FindMatchingGroups("Master/Voice");
			groups[0].audioMixer.SetFloat("VoiceVolume", vol);
			PersistentDataManager.GetData().VolumeVoiceSet(vol);
		}
	}
}
