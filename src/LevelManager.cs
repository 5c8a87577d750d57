using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton for level flow. Some static getters fall back to defaults without an instance, but
/// GetLevelState, IsPrologue, SwitchToFrontend and the Activate methods need one.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public enum LevelState
    {
        InProgress,
        Failure,
        Abandoned,
        Victory
    }

    // values set in the level definitions
    protected float m_TimeMulti = 1f;

    // this is used during testing, change it to set the level without a level definition
    public string m_TestLevelName = "Level1";

    // loading screen prefab
    public LoadingScreen m_LoadingScreenPrefab = null;

    // object references
    protected GameObject m_SpaceStation = null;

    // can be paused whenever, doesn't effect level state
    protected bool m_bPaused = false;
    // level state can be: inprogress, victory, fail, abort
    protected LevelState m_LevelState = LevelState.InProgress;

    // to handle the delay when we have failure, does additional work and timer when value is true
    protected bool m_bFailureSequenceInProgress = false;
    // to handle the delay when we have victory, does additional work and timer when value is true
    protected bool m_bVictorySequenceInProgress = false;

    // running level prologue mode?
    protected bool m_bPrologueMode = false;

    // singleton ref
    protected static LevelManager m_Instance = null;

    private void Awake()
    {
        // Unlike the faders, the newest instance replaces the old one.
        m_Instance = this;

        PlatformManager.GfxSettingsInitDefault();
        PlatformManager.GfxSettingsDebugLogQualityLevel();

        // if we don't start on frontend make sure test level is set
        if (LevelDefinitionManager.GetCurrentLevelDefinition() == null)
        {
            // Used only when no definition is set yet, for example when the level scene is started
            // directly.
            LevelDefinitionManager.SetLevel(m_TestLevelName);
        }

        // check if this is the prologue level
        LevelDefinition levelDef = LevelDefinitionManager.GetCurrentLevelDefinition();
        // The prologue is campaign 1, level 0, in Campaign mode.
        if (levelDef != null && levelDef.m_CampaignIndex == 1 && levelDef.m_LevelIndex == 0 && levelDef.m_GameMode == GameMode.Campaign)
        {
            m_bPrologueMode = true;
        }
    }

    private void Start()
    {
        GlobalMusicManager.SwitchToIngameMusic();

        if (m_LoadingScreenPrefab != null)
        {
            Instantiate(m_LoadingScreenPrefab);
        }

        // Forcing black first makes the level fade in from black even if the fader was mid-fade or
        // clear.
        GlobalFullscreenFader.SetScreenColor(Color.black);
        GlobalFullscreenFader.StartFade(Color.clear, GlobalDefines.DISPLAY_FULLSCREEN_FADE_TIME);

        m_SpaceStation = GameObject.Find("SpaceStation");
        if (m_SpaceStation == null)
        {
            Debug.LogError("Space Station object cannot be found!");
        }

        if (GlobalDefines.DEBUG_QUICK_LEVEL_VICTORY)
        {
            // Invoked by method name, so renaming FakeVictory breaks this without a compile error.
            Invoke("FakeVictory", 5f);
        }
    }

    private void Update()
    {
        if (m_SpaceStation == null)
        {
            // Runs every frame once the station is gone. ActivateFailureSequence ignores every
            // call after the first.
            ActivateFailureSequence();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Only going to the background is handled. On resume the game stays paused until the
        // player unpauses.
        if (pauseStatus == true)
        {
            PauseGame(true);
        }
    }

    // SECTION :: STATE GET / SET

    private void FakeVictory()
    {
        SetLevelState(LevelState.Victory);
    }

    // SECTION :: TIME

    public static void TimeAdvanceMulti()
    {
        if (m_Instance)
        {
            // Cycles 1 → 2 → 0.5 → 1. Any other multiplier set through TimeSetMulti is left
            // unchanged.
            if (m_Instance.m_TimeMulti == 1f)
            {
                LevelManager.TimeSetMulti(2f);
            }
            else if (m_Instance.m_TimeMulti == 2f)
            {
                LevelManager.TimeSetMulti(0.5f);
            }
            else if (m_Instance.m_TimeMulti == 0.5f)
            {
                LevelManager.TimeSetMulti(1f);
            }
        }
    }

    public static void TimeSetMulti(float newMulti)
    {
        if (m_Instance)
        {
            m_Instance.m_TimeMulti = newMulti;
            Time.timeScale = newMulti;
            // SFX only has a slow effect - no need for the pitch shifting to take place when it's not needed or the sound will get weird
            if (newMulti < 1.0f)
            {
                GlobalAudioMixerManager.SetGlobalSFXPitch(GlobalDefines.AUDIO_SFX_PITCH_SLOW);
            }
            else if (newMulti > 1.0f)
            {
                GlobalAudioMixerManager.SetGlobalSFXPitch(GlobalDefines.AUDIO_SFX_PITCH_FAST);
            }
            else
            {
                GlobalAudioMixerManager.SetGlobalSFXPitch(1.0f);
            }
        }
    }

    public static float TimeGetMulti()
    {
        if (m_Instance)
        {
            return m_Instance.m_TimeMulti;
        }
        else
        {
            return 1f;
        }
    }

    public static void PauseGame(bool bPaused)
    {
        // A repeated call with the same value is ignored, so the pause menu is not shown twice.
        // Unpausing restores the chosen speed, not always 1.
        if (m_Instance && m_Instance.m_bPaused != bPaused)
        {
            m_Instance.m_bPaused = bPaused;
            if (m_Instance.m_bPaused)
            {
                // pause game
                Time.timeScale = 0.0f;
                GameUIManager.ShowPauseMenu();
            }
            else
            {
                // unpause
                Time.timeScale = m_Instance.m_TimeMulti;
                GameUIManager.HidePauseMenu();
            }
        }
    }

    public static bool IsGamePaused()
    {
        if (m_Instance)
        {
            return m_Instance.m_bPaused;
        }
        else
        {
            return false;
        }
    }

    public static void SetLevelState(LevelState newState)
    {
        // prevent resetting the state if it's not in progress anymore
        if (m_Instance && m_Instance.m_LevelState == LevelState.InProgress && newState != LevelState.InProgress)
        {
            m_Instance.m_LevelState = newState;

            // make changes to reflect the new level state
            if (newState == LevelState.Failure)
            {
                GameUIManager.ShowGameOverUI();
                AudioManager.PlayGameOverMusic();
            }
            else if (newState == LevelState.Victory)
            {
                if (!IsPrologue())
                {
                    GameUIManager.ShowVictoryUI();
                    AudioManager.PlayVictoryMusic();
                }
                else
                {
                    // The prologue skips the victory UI and fades straight to the frontend over 2
                    // s.
                    m_Instance.StartPrologueVictory();
                }
            }

            PersistentData perData = PersistentDataManager.GetData();

            // do daily missions hook (before metrics since that resets the daily misison)
            if (newState == LevelState.Victory && perData.SelectedGameModeGet() == GameMode.Campaign)
            {
                DailyQuestManager.NotifyCampaignGameVictory();
            }

            // Endless and Protect count as finished on both victory and failure, but not when
            // abandoned.
            if (newState != LevelState.Abandoned)
            {
                if (perData.SelectedGameModeGet() == GameMode.Endless || perData.SelectedGameModeGet() == GameMode.Protect)
                {
                    DailyQuestManager.NotifyEndlessGameFinished();
                }
            }

            // update player rewards
            perData.RewardsSetForCurrentLevel(newState == LevelState.Victory);

            // save the final data for the level
            PersistentDataManager.Save();

            // do metrics
            MetricsManager.LevelEndEvent(perData.SelectedCampaignGet(), perData.SelectedLevelGet(), perData.SelectedDifficultyGet(), perData.SelectedGameModeGet(), newState);

            if (newState == LevelState.Abandoned)
            {
                // Only an abandoned level leaves at once. Failure and victory stay on their end
                // screens.
                SwitchToFrontend();
            }
        }
    }

    public static LevelState GetLevelState()
    {
        return m_Instance.m_LevelState;
    }

    public static bool ActivateFailureSequence()
    {
        if (!m_Instance.m_bFailureSequenceInProgress)
        {
            m_Instance.m_bFailureSequenceInProgress = true;
            // Invoke uses scaled time, so at speed 0.5 the 2 s delay lasts 4 real seconds. The
            // flag is never reset, so this runs once per level. Invoked by name.
            m_Instance.Invoke("FailureSequenceFinished", 2f);
            return true;
        }
        return false;
    }

    public static bool ActivateVictorySequence()
    {
        if (!m_Instance.m_bVictorySequenceInProgress)
        {
            m_Instance.m_bVictorySequenceInProgress = true;
            // The flag is never reset, so the sequence runs once per level.
            m_Instance.StartCoroutine(m_Instance.VictorySequence());
            return true;
        }
        return false;
    }

    public static void SwitchToFrontend()
    {
        GlobalFullscreenFader.StartFade(Color.black, GlobalDefines.DISPLAY_FULLSCREEN_FADE_TIME, m_Instance.LevelSwitchFadeFinished);
    }

    public static bool IsPrologue()
    {
        return m_Instance.m_bPrologueMode;
    }

    protected void LevelSwitchFadeFinished()
    {
        LevelManager.TimeSetMulti(1f); // restore normal time in case it was slowed for victory
        LoadingScreen.AsyncLevelLoad(GlobalDefines.FRONTEND_SCENE_NAME);
    }

    // SECTION :: END SEQUENCE

    // whats going to happen after the failure delay period is over, also used with an invoke
    protected void FailureSequenceFinished()
    {
        SetLevelState(LevelState.Failure);
    }

    // start prologue victory
    protected void StartPrologueVictory()
    {
        GlobalFullscreenFader.StartFade(Color.black, GlobalDefines.DISPLAY_PROLOGUE_FADE_TIME, m_Instance.LevelSwitchFadeFinished);
    }

    // sequence of events for the victory condition
    private IEnumerator VictorySequence()
    {
        // WaitForSeconds uses scaled time, so at half speed the 5 s and 4 s waits last 10 and 8
        // real seconds.
        TimeSetMulti(0.5f);
        GameUIManager.TurnOffAllDynamicUI();
        GameUIManager.TurnOffGameplayControls();
        GameUIManager.TurnOffWorldUIObjects();
        GameCameraController.StartCameraVictorySpline();
        yield return new WaitForSeconds(5);
        OutpostManager.ActivateOutpostsEndOfLevelWarp();
        StructureManager.SpaceStationActivateEndOfLevelWarp();
        yield return new WaitForSeconds(4);
        // This is ignored if the level has already failed or been abandoned during the sequence.
        SetLevelState(LevelState.Victory);
    }
}
