using UnityEngine;
using UnityEngine.Audio;

// This is a Singleton for scene object
public class AudioManager : MonoBehaviour 
{
    /// <summary>
    /// Values index every per-type table below and m_ManagedSFXClips; a new entry goes before Max
    /// and needs a row at the same position in each table.
    /// </summary>
    public enum ManagedSFX
    {
        /// <summary>
        /// None is -1 so it can never index a table; PlayManagedSFX ignores it.
        /// </summary>
        None = -1,
        SpeechSSAttack = 0,
        SpeechIncoming,
        SpeechPowerLow,
        SpeechSpare2,
        SpeechSpare3,
        SpeechSpare4,
        SpeechSpare5,
        Laser1,
        Laser2,
        Laser3,
        Laser4,
        ExplosionSmall1,
        ExplosionSmall2,
        ExplosionSmall3,
        ExplosionSmall4,
        ExplosionLarge1,
        ExplosionLarge2,
        ExplosionLarge3,
        ExplosionLarge4,
        RailGun1,
        RailGun2,
        RailGun3,
        GemPickup,
        Upgrade,
        EnemyLaser1,
        EnemyLaser2,
        EnemyLaser3,
        SpiralDeath1,
        SpiralDeath2,
        SpiralDeath3,
        CloakActivate,
        CloakDeActivate,
        FighterLaunch,
		BeamShot1,
		BeamTurret1,
		BeamTurret2,
		BeamTurret3,
		InterceptorTurret1,
		InterceptorTurret2,
		InterceptorTurret3,
        Sell,
        Crystal_Dropoff,
		Missile1,
		Missile2,
		Missile3,
		EnemyMissile1,
        EnemyMissile2,
        Max,
    };

    /// <summary>
    /// Sources made per type, so BeamShot1 can sound three times at once and 0 means the type never
    /// plays. Values must stay at most 8, the width of m_ManagedSFXSources.
    /// </summary>
    protected static int[] NUM_SOURCES = 
    {
        1, // SpeechSSAttack 
        1, // SpeechIncoming
        1, // SpeechPowerLow 
        0, // SpeechSpare2 
        0, // SpeechSpare3 
        0, // SpeechSpare4 
        0, // SpeechSpare5 
        1, // Laser1 
        1, // Laser2 
        1, // Laser3 
        1, // Laser4 
        1, // ExplosionSmall1 
        1, // ExplosionSmall2 
        1, // ExplosionSmall3 
        1, // ExplosionSmall4 
        1, // ExplosionLarge1 
        1, // ExplosionLarge2 
        1, // ExplosionLarge3 
        1, // ExplosionLarge4
        1, // RailGun1
        1, // RailGun2
        1, // RailGun3
        1, // GemPickup 
        1, // Upgrade 
        1, // EnemyLaser1 
        1, // EnemyLaser2 
        1, // EnemyLaser3 
        1, // SpiralDeath1 
        1, // SpiralDeath2 
        1, // SpiralDeath3 
        1, // CloakActivate
        1, // CloakDeActivate
        1, // FighterLaunch
        3, // BeamShot1
		1, // BeamTurret1
		1, // BeamTurret2
		1, // BeamTurret3
		1, // InterceptorTurret1
		1, // InterceptorTurret2
		1, // InterceptorTurret3
        1, // Sell
        1, // Crystal_Dropoff
		1, // Missile1
		1, // Missile2
		1, // Missile3
		1, // EnemyMissile
        1, // EnemyMissile2
    };

    /// <summary>
    /// Paths passed to FindMatchingGroups; only the first match is used, so each path must exist in
    /// the mixer.
    /// </summary>
    protected static string[] MIXER_GROUP = 
    {
        "Master/Voice", // SpeechSSAttack 
        "Master/Voice", // SpeechIncoming
        "Master/Voice", // SpeechPowerLow 
        "Master/Voice", // SpeechSpare2 
        "Master/Voice", // SpeechSpare3 
        "Master/Voice", // SpeechSpare4 
        "Master/Voice", // SpeechSpare5 
        "Master/SoundFX/Weapons/Lasers", // Laser1 
        "Master/SoundFX/Weapons/Lasers", // Laser2 
        "Master/SoundFX/Weapons/Lasers", // Laser3 
        "Master/SoundFX/Weapons/Lasers", // Laser4 
        "Master/SoundFX/Weapons/Explosions", // ExplosionSmall1 
        "Master/SoundFX/Weapons/Explosions", // ExplosionSmall2 
        "Master/SoundFX/Weapons/Explosions", // ExplosionSmall3 
        "Master/SoundFX/Weapons/Explosions", // ExplosionSmall4 
        "Master/SoundFX/Weapons/Explosions", // ExplosionLarge1 
        "Master/SoundFX/Weapons/Explosions", // ExplosionLarge2 
        "Master/SoundFX/Weapons/Explosions", // ExplosionLarge3 
        "Master/SoundFX/Weapons/Explosions", // ExplosionLarge4
        "Master/SoundFX/Weapons/Lasers", // RailGun1
        "Master/SoundFX/Weapons/Lasers", // RailGun2
        "Master/SoundFX/Weapons/Lasers", // RailGun3        
        "Master/SoundFX/Other", // GemPickup 
        "Master/SoundFX/Other", // Upgrade 
        "Master/SoundFX/Weapons/Lasers", // EnemyLaser1 
        "Master/SoundFX/Weapons/Lasers", // EnemyLaser2 
        "Master/SoundFX/Weapons/Lasers", // EnemyLaser3 
        "Master/SoundFX/Weapons/Explosions", // SpiralDeath1 
        "Master/SoundFX/Weapons/Explosions", // SpiralDeath2
        "Master/SoundFX/Weapons/Explosions", // SpiralDeath3
        "Master/SoundFX/Other", // CloakActivate
        "Master/SoundFX/Other", // CloakDeActivate
        "Master/SoundFX/Other", // FighterLaunch
        "Master/SoundFX/Weapons/Lasers", // BeamShot1
		"Master/SoundFX/Weapons/Lasers", // BeamTurret1
		"Master/SoundFX/Weapons/Lasers", // BeamTurret2
		"Master/SoundFX/Weapons/Lasers", // BeamTurret3
		"Master/SoundFX/Weapons/Lasers", // InterceptorTurret1
		"Master/SoundFX/Weapons/Lasers", // InterceptorTurret2
		"Master/SoundFX/Weapons/Lasers", // InterceptorTurret3
        "Master/SoundFX/Other", // Sell
        "Master/SoundFX/Other", // CrystalDropoff
		"Master/SoundFX/Weapons/Missiles", // Missile1
		"Master/SoundFX/Weapons/Missiles", // Missile2
		"Master/SoundFX/Weapons/Missiles", // Missile3
		"Master/SoundFX/Weapons/Missiles", // EnemyMissile
        "Master/SoundFX/Weapons/Missiles", // EnemyMissile2
    };

    /// <summary>
    /// Pitch varies by up to this much either side of 1: 0.4 gives 0.6 to 1.4, and 0 plays at
    /// normal pitch.
    /// </summary>
    protected static float[] PITCH_RANGE = 
    {
        0.0f, // SpeechSSAttack 
        0.0f, // SpeechIncoming
        0.0f, // SpeechPowerLow 
        0.0f, // SpeechSpare2 
        0.0f, // SpeechSpare3 
        0.0f, // SpeechSpare4 
        0.0f, // SpeechSpare5 
        0.4f, // Laser1 
        0.4f, // Laser2 
        0.4f, // Laser3 
        0.4f, // Laser4 
        0.2f, // ExplosionSmall1 
        0.2f, // ExplosionSmall2 
        0.2f, // ExplosionSmall3 
        0.2f, // ExplosionSmall4 
        0.2f, // ExplosionLarge1 
        0.2f, // ExplosionLarge2 
        0.2f, // ExplosionLarge3 
        0.2f, // ExplosionLarge4
        0.4f, // RailGun1
        0.4f, // RailGun2
        0.4f, // RailGun3
        0.0f, // GemPickup 
        0.0f, // Upgrade 
        0.4f, // EnemyLaser1 
        0.4f, // EnemyLaser2 
        0.4f, // EnemyLaser3 
        0.2f, // SpiralDeath1 
        0.2f, // SpiralDeath2
        0.2f, // SpiralDeath3
        0.2f, // CloakActivate
        0.2f, // CloakDeActivate
        0.2f, // FighterLaunch
        0.3f, // BeamShot1
		0.3f, // BeamTurret1
		0.3f, // BeamTurret2
		0.3f, // BeamTurret3
		0.3f, // InterceptorTurret1
		0.3f, // InterceptorTurret2
		0.3f, // InterceptorTurret3
        0.0f, // Sell
        0.0f, // CrystalDropoff
		0.3f, // Missile1
		0.3f, // Missile2
		0.3f, // Missile3
		0.3f, // EnemyMissile
        0.3f, // EnemyMissile2
    };

    // Number of seconds at which the min interval of this sound type is. 0 means can play 
    // whenever, all the time
    protected static float[] MIN_INTERVAL = 
    {
        10.0f, // SpeechSSAttack 
        5.0f, // SpeechIncoming
        20.0f, // SpeechPowerLow 
        0.0f, // SpeechSpare2 
        0.0f, // SpeechSpare3 
        0.0f, // SpeechSpare4 
        0.0f, // SpeechSpare5 
        0.0f, // Laser1 
        0.0f, // Laser2 
        0.0f, // Laser3 
        0.0f, // Laser4 
        0.0f, // ExplosionSmall1 
        0.0f, // ExplosionSmall2 
        0.0f, // ExplosionSmall3 
        0.0f, // ExplosionSmall4 
        0.0f, // ExplosionLarge1 
        0.0f, // ExplosionLarge2 
        0.0f, // ExplosionLarge3 
        0.0f, // ExplosionLarge4
        0.0f, // RailGun1
        0.0f, // RailGun2
        0.0f, // RailGun3
        0.0f, // GemPickup 
        0.0f, // Upgrade 
        0.0f, // EnemyLaser1 
        0.0f, // EnemyLaser2 
        0.0f, // EnemyLaser3 
        0.0f, // SpiralDeath1 
        0.0f, // SpiralDeath2
        0.0f, // SpiralDeath3
        0.0f, // CloakActivate
        0.0f, // CloakDeActivate
        0.0f, // FighterLaunch
        0.0f, // BeamShot1
		0.0f, // BeamTurret1
		0.0f, // BeamTurret2
		0.0f, // BeamTurret3
		0.0f, // InterceptorTurret1
		0.0f, // InterceptorTurret2
		0.0f, // InterceptorTurret3
        0.0f, // Sell
        0.0f, // CrystalDropoff
		0.0f, // Missile1
		0.0f, // Missile2
		0.0f, // Missile3
		0.0f, // EnemyMissile
        0.0f, // EnemyMissile2
    };

    [Tooltip("Must be in same order as ManagedSFX enum!")]
	public AudioClip[] m_ManagedSFXClips = new AudioClip[(int)ManagedSFX.Max];

	/// <summary>
	/// All AudioSources, music included, are components on this one object.
	/// </summary>
	protected GameObject m_ManagedSFXObject;
	// build out of pairs of sfx. Up to 8 at a time
    protected AudioSource[,] m_ManagedSFXSources = new AudioSource[(int)ManagedSFX.Max,GlobalDefines.AUDIO_MANAGED_SFX_NUM_SOURCES_MAX];

    // Used to maintain a minimum interval between plays
    protected float[] m_ManagedSFXIntervalTimer = new float[(int)ManagedSFX.Max];


    public AudioClip m_GameOverMusicClip;
    public AudioClip m_VictoryMusicClip;
    protected AudioSource m_MusicAudioSource;

    protected static AudioManager m_Instance = null;

	void Awake()
	{
        // The static methods all go through this instance, so it must be set before any of them is
        // called.
        m_Instance = this;
    }

	// Use this for initialization
    void Start () 
	{
        // Create parent object
        m_ManagedSFXObject = new GameObject("ManagedSFX");

        // Create each of the sources and store
        for (int i = 0; i < (int)(ManagedSFX.Max); i++)
        {
            // Types with no sources or no clip keep null slots, which PlayManagedSFX skips.
            if (NUM_SOURCES[i] > 0 && m_ManagedSFXClips[i] != null)
            {
                AudioMixerGroup[] audioMixerGroup = GlobalAudioMixerManager.GetMixer().FindMatchingGroups(MIXER_GROUP[i]);

                for (int j = 0; j < NUM_SOURCES[i]; j++)
                {
                    m_ManagedSFXSources[i, j] = m_ManagedSFXObject.AddComponent<AudioSource>();
                    m_ManagedSFXSources[i, j].playOnAwake = false;
                    m_ManagedSFXSources[i, j].clip = m_ManagedSFXClips[i];
                    m_ManagedSFXSources[i, j].outputAudioMixerGroup = audioMixerGroup[0];
                }
            }
        }

        m_MusicAudioSource = m_ManagedSFXObject.AddComponent<AudioSource>();
        // Music goes to its own Master/Music group, separate from the sound effect groups.
        m_MusicAudioSource.outputAudioMixerGroup = GlobalAudioMixerManager.GetMixer().FindMatchingGroups("Master/Music")[0];
	}

	// Update is called once per frame
	void Update () 
	{
        // cycle through interval timers
        for (int i = 0; i < (int)(ManagedSFX.Max); i++)
        {
            // Decrement the timers
            if (m_ManagedSFXIntervalTimer[i] > 0.0f)
            {
                // Cant be a timescale since GAME OVER will stop time
                m_ManagedSFXIntervalTimer[i] -= Time.unscaledDeltaTime;
                // Clamping to exactly zero matters because PlayManagedSFX tests the timer with ==
                // 0.
                if (m_ManagedSFXIntervalTimer[i] < 0.0f)
                {
                    m_ManagedSFXIntervalTimer[i] = 0.0f;
                }
            }
        }
	}

	public static void PlayManagedSFX(ManagedSFX type)
	{
        if (type != ManagedSFX.None)
        {
            int sfxIdx = (int)(type);

            // Special case - choose between a few
            if (type == ManagedSFX.ExplosionSmall1)
            {
                // Random.Range with ints excludes the maximum, so this picks one of
                // ExplosionSmall1 to ExplosionSmall4. Variants must stay consecutive in the enum.
                sfxIdx += Random.Range(0, 4);
            }
            else if (type == ManagedSFX.ExplosionLarge1)
            {
                sfxIdx += Random.Range(0, 4);
            }
            else if (type == ManagedSFX.Laser1)
            {
                sfxIdx += Random.Range(0, 4);
            }
            else if (type == ManagedSFX.RailGun1)
            {
                sfxIdx += Random.Range(0, 3);
            }
            else if (type == ManagedSFX.EnemyLaser1)
            {
                sfxIdx += Random.Range(0, 3);
            }
            else if (type == ManagedSFX.SpiralDeath1)
            {
                sfxIdx += Random.Range(0, 3);
            }
            else if (type ==ManagedSFX.BeamTurret1)
            {
                sfxIdx += Random.Range(0, 3);
            }
            else if (type == ManagedSFX.InterceptorTurret1)
            {
                sfxIdx += Random.Range(0, 3);
            }
            else if (type == ManagedSFX.Missile1)
            {
                sfxIdx += Random.Range(0, 3);
            }
            else if (type == ManagedSFX.EnemyMissile1)
            {
                // Only two enemy missile variants, so the offset is 0 or 1.
                sfxIdx += Random.Range(0, 2);
            }

            // check if it can be played first
            if (m_Instance.m_ManagedSFXIntervalTimer[sfxIdx] == 0.0f)
            {
                // find the first free one and play it
                for (int i = 0; i < GlobalDefines.AUDIO_MANAGED_SFX_NUM_SOURCES_MAX; i++)
                {
                    // Sources, pitch and interval are all taken for the variant picked above, not
                    // the type passed in. Slots past NUM_SOURCES are null.
                    if (m_Instance.m_ManagedSFXSources[sfxIdx, i] != null)
                    {
                        // A busy source is skipped; if every one is busy the sound is dropped and
                        // no interval starts.
                        if (!m_Instance.m_ManagedSFXSources[sfxIdx, i].isPlaying)
                        {
                            // Play it
                            m_Instance.m_ManagedSFXSources[sfxIdx, i].pitch = Random.Range(1.0f - PITCH_RANGE[sfxIdx], 1.0f + PITCH_RANGE[sfxIdx]);
                            m_Instance.m_ManagedSFXSources[sfxIdx, i].Play();

                            // Update the interval timer regardless when played
                            m_Instance.m_ManagedSFXIntervalTimer[sfxIdx] = MIN_INTERVAL[sfxIdx];
                            // After SpeechPowerLow plays, further requests for it are ignored for
                            // 20 unscaled seconds.
                            break;
                        }
                    }
                }
            }
        }
	}

    public static void PlayGameOverMusic()
    {
        if (m_Instance.m_MusicAudioSource != null && m_Instance.m_GameOverMusicClip != null)
        {
            // Stopping first lets the game over clip cut off whatever is playing; it plays once
            // since loop is off.
            m_Instance.m_MusicAudioSource.Stop();
            m_Instance.m_MusicAudioSource.loop = false;
            m_Instance.m_MusicAudioSource.clip = m_Instance.m_GameOverMusicClip;
            m_Instance.m_MusicAudioSource.Play();
        }
    }

    public static void PlayVictoryMusic()
    {
        if (m_Instance.m_MusicAudioSource != null && m_Instance.m_VictoryMusicClip != null)
        {
            // Same as game over: replaces any current music and plays once.
            m_Instance.m_MusicAudioSource.Stop();
            m_Instance.m_MusicAudioSource.loop = false;
            m_Instance.m_MusicAudioSource.clip = m_Instance.m_VictoryMusicClip;
            m_Instance.m_MusicAudioSource.Play();
        }
    }
}
