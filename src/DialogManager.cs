/*
 * Plays numbered dialogue lines one at a time and ties them into level flow. Level start,
 * objective completion and objective failure each choose a line list and an id for StartNewDialog.
 * ShowNextDialog then advances on every dismissal or after a start delay. When the list ends, the
 * id decides which objective activates, whether enemies resume, or which follow-up dialogue
 * starts. Only one dialogue is held at a time, in the m_Dialog fields, and other classes reach it
 * through static wrappers around the single instance. Starting a dialogue can also stop the game
 * clock, which comes back when the last line is dismissed.
 */
using UnityEngine;

/// <summary>
/// Drives scripted campaign dialogue. A dialogue is a list of line numbers plus an id, and
/// DialogFinished(id) runs the level's next step when its last line is dismissed. Only campaign 1
/// in Campaign mode has scripted content.
/// </summary>
public class DialogManager : MonoBehaviour, IPostEvents
{

    /// <summary>
    /// Line numbers of the active dialogue in display order; null when no dialogue is active, which
    /// makes ShowNextDialog do nothing.
    /// </summary>
    protected int[] m_DialogIndexArray;
    /// <summary>
    /// Seconds left before the first line of a delayed dialogue appears; counted down in Update and
    /// 0 when no delay is pending.
    /// </summary>
    protected float m_DialogDelay;
    /// <summary>
    /// Id of the active dialogue, handed to DialogFinished once the list runs out; -1 when idle.
    /// </summary>
    protected int m_DialogID = -1;
    /// <summary>
    /// Position of the line on screen: -1 before the first line is shown and after the dialogue
    /// ends. IsDialogInProgress reads this, so a dialogue still waiting out its delay does not
    /// count as in progress.
    /// </summary>
    protected int m_Index = -1;
    /// <summary>
    /// Time.timeScale saved by PauseGame(true), or -1 when this manager has not stopped the clock.
    /// The sentinel keeps a second pause from saving the 0 it set itself, and makes
    /// PauseGame(false) do nothing when nothing was paused.
    /// </summary>
    protected float m_TimeScale = -1.0f;

    #region Instance Methods

    // ** Instance **
    protected static DialogManager m_Instance = null;
    /// <summary>
    /// Stores the instance used by the static wrappers; until this runs, each wrapper returns
    /// without effect or with its default value.
    /// </summary>
    void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Counts down a dialogue delay using scaled time, so while Time.timeScale is 0 the countdown
    /// stands still; a delayed dialogue therefore cannot start while the clock is stopped.
    /// </summary>
    void Update()
    {
        if (m_DialogDelay > 0.0f)
        {
            m_DialogDelay -= Time.deltaTime;
            if (m_DialogDelay <= 0.0f)
            {
                // Clamping to 0 keeps the countdown branch from firing again on later frames.
                m_DialogDelay = 0.0f;
                ShowNextDialog();
            }
        }
    }

    /// <summary>
    /// Called through IPostEvents; starts the level's opening dialogue if the current level has
    /// one.
    /// </summary>
    public void PostStart()
    {
        BeginLevelStartDialog();
    }

    /// <summary>
    /// Advances one line per call: it raises m_Index, shows that line's text, and fires any camera
    /// move and per-line action keyed to the line number. Once past the end it restores time,
    /// clears state and reports the id. With {10, 11, 12}, calls one to three show those lines and
    /// the fourth finishes the dialogue.
    /// </summary>
    protected void ShowNextDialog()
    {
        if (m_DialogIndexArray != null)
        {
            ++m_Index;
            if (m_Index < m_DialogIndexArray.GetLength(0))
            {
                int linenum = m_DialogIndexArray[m_Index];
                GameUIManager.ShowDialog(GetDialogString(linenum));
                CameraMoveData.TriggerCameraMoveForDialog(linenum);
                CheckForDialogAction(m_DialogID, linenum);
            }
            else
            {
                // Resumes time only if a PauseGame(true) saved a scale; dialogues started without
                // pausing pass through unchanged.
                PauseGame(false);
                // The id is copied and all state cleared before DialogFinished runs.
                // DialogFinished may start a follow-up dialogue (level 1, id 2 starts id 3), which
                // the reset would otherwise wipe.
                int id = m_DialogID;
                m_DialogIndexArray = null;
                m_Index = -1;
                m_DialogID = -1;
                GameUIManager.HideDialog();
                DialogFinished(id);
            }
        }
    }

    /// <summary>
    /// Replaces any dialogue in progress without finishing it, so the old id never reaches
    /// DialogFinished. With delay 0 the first line shows at once; with a positive delay Update
    /// shows it later, and m_Index stays -1 meanwhile. A pause applied here is undone only when the
    /// list ends.
    /// </summary>
    protected void StartNewDialog(int[] indexArray, int id, bool pauseGame = false, float delay = 0)
    {
        if (pauseGame)
        {
            PauseGame(true);
        }
        m_DialogIndexArray = indexArray;
        m_Index = -1;
        m_DialogID = id;
        m_DialogDelay = delay;
        // Only a delay of exactly 0 shows the first line here. A negative delay is never counted
        // down by Update, so the first line would wait for a DialogDismissed call.
        if (delay == 0.0f)
        {
            ShowNextDialog();
        }
    }

    protected string GetDialogString(int index)
    {
        PersistentData data = PersistentDataManager.GetData();
        string keyStr = "Campaign" + data.SelectedCampaignGet().ToString()
            + "Level" + data.SelectedLevelGet().ToString()
            + "Dialog" + index.ToString();
        return TextDataManager.GetText(keyStr);
    }

    /// <summary>
    /// Stops the clock by setting Time.timeScale to 0 and remembers the previous scale. At scale 1,
    /// a pause saves 1 and sets 0, and a second pause changes nothing. An unpause then sets 1 and
    /// returns m_TimeScale to -1.
    /// </summary>
    protected void PauseGame(bool bPause)
    {
        if (bPause)
        {
            if (m_TimeScale == -1)
            {
                m_TimeScale = Time.timeScale;
                Time.timeScale = 0.0f;
            }
        }
        else
        {
            if (m_TimeScale >= 0)
            {
                Time.timeScale = m_TimeScale;
                m_TimeScale = -1.0f;
            }
        }
    }

    #endregion Instance Methods

    #region Static Methods

    /// <summary>
    /// Advances the active dialogue by one line; with no active dialogue or no instance it does
    /// nothing.
    /// </summary>
    public static void DialogDismissed()
    {
        if (m_Instance)
        {
            m_Instance.ShowNextDialog();
        }
    }

    /// <summary>
    /// True from the first shown line until the last is dismissed; false during a start delay and
    /// when no instance exists. EnemyManager.Update checks this to hold its spawn timer.
    /// </summary>
    public static bool IsDialogInProgress()
    {
        if (m_Instance)
        {
            return (m_Instance.m_Index >= 0);
        }
        return false;
    }

    /// <summary>
    /// Routes objective completion to the per-level table in CheckForObjectiveCompleteDialog;
    /// ignored when there is no instance.
    /// </summary>
    public static void ObjectiveHasBeenCompleted(int objectiveID)
    {
        if (m_Instance)
        {
            m_Instance.CheckForObjectiveCompleteDialog(objectiveID);
        }
    }

    /// <summary>
    /// Routes objective failure to CheckForObjectiveFailedDialog; ignored when there is no
    /// instance.
    /// </summary>
    public static void ObjectiveHasBeenFailed(int objectiveID)
    {
        if (m_Instance)
        {
            m_Instance.CheckForObjectiveFailedDialog(objectiveID);
        }
    }

    public static void TriggerEvent(int eventID)
    {
        if (m_Instance)
        {
            m_Instance.CheckForTriggerEvent(eventID);
        }
    }

    #endregion Static Methods


    #region Dialog Triggers!

    // Level Start Dialog
    protected void BeginLevelStartDialog()
    {
        PersistentData data = PersistentDataManager.GetData();
        if (data.SelectedGameModeGet() == GameMode.Campaign
            && data.SelectedCampaignGet() == 1)
        {
            if (data.SelectedLevelGet() == 0)
            {
                // Enemies stay paused through dialogue 1 and objective 1; they resume only when
                // dialogue 2, started by completing objective 1, finishes.
                EnemyManager.SetPause(true);
                StartNewDialog(new int[] { 1, 2, 3, 4, 5, 6 }, 1);                
            }
            else if (data.SelectedLevelGet() == 1)
            {
                // Level 1 keeps enemies paused until dialogue 3 ends, which itself starts 6
                // seconds after dialogue 2 closes.
                EnemyManager.SetPause(true);
                StartNewDialog(new int[] { 1, 2, 3, 4, 5, 6 }, 1);
            }
            else if (data.SelectedLevelGet() == 2)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4, 5, 6 }, 1);
            }
            else if (data.SelectedLevelGet() == 3)
            {
                EnemyManager.SetPause(true);
                StartNewDialog(new int[] { 1, 2 }, 1);
            }
            else if (data.SelectedLevelGet() == 4)
            {
                EnemyManager.SetPause(true);
                StartNewDialog(new int[] { 1, 2, 3 }, 1);
            }
            else if (data.SelectedLevelGet() == 5)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4 }, 1);
            }
            else if (data.SelectedLevelGet() == 6)
            {
                StartNewDialog(new int[] { 1, 2, 3 }, 1);
            }
            else if (data.SelectedLevelGet() == 7)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4, 5, 6 }, 1);
            }
            else if (data.SelectedLevelGet() == 8)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4 }, 1);
            }
            else if (data.SelectedLevelGet() == 9)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4 }, 1);
            }
            else if (data.SelectedLevelGet() == 10)
            {
                StartNewDialog(new int[] { 1, 2, 3 }, 1);
            }
            else if (data.SelectedLevelGet() == 11)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4 }, 1);
            }
            else if (data.SelectedLevelGet() == 12)
            {
                StartNewDialog(new int[] { 1, 2, 3 }, 1);
            }
            else if (data.SelectedLevelGet() == 13)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4, 5 }, 1);
            }
            else if (data.SelectedLevelGet() == 14)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4, 5, 6, 7 }, 1);            
            }
            else if (data.SelectedLevelGet() == 15)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4, 5 }, 1);
            }
            else if (data.SelectedLevelGet() == 16)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4, 5 }, 1);
            }
            else if (data.SelectedLevelGet() == 17)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4 }, 1);
            }
            else if (data.SelectedLevelGet() == 18)
            {
                StartNewDialog(new int[] { 1, 2, 3, 4 }, 1);
            }
        }
    }

    /// <summary>
    /// Maps the level and dialogue id to what follows the last line, most often activating the next
    /// objective, sometimes with enemies paused or resumed. Ids with no branch, such as level 0's
    /// id 3, trigger nothing further.
    /// </summary>
    protected void DialogFinished(int dialogID)
    {
        PersistentData data = PersistentDataManager.GetData();
        if (data.SelectedGameModeGet() == GameMode.Campaign
            && data.SelectedCampaignGet() == 1)
        {
            if (data.SelectedLevelGet() == 0)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                    EnemyManager.SetPause(false);

                    // Level 0's second dialogue ends by releasing enemies and running the camera
                    // sequence from GetPrologueCutsceneData.
                    GameCameraController.StartCutsceneCam(GetPrologueCutsceneData());
                }
            }
            else if (data.SelectedLevelGet() == 1)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    StartNewDialog(new int[] { 15, 16 }, 3, false, 6.0f);
                }
                else if (dialogID == 3)
                {
                    ObjectiveManager.ActivateObjective(2);
                    EnemyManager.SetPause(false);
                }
                else if (dialogID == 4)
                {
                    ObjectiveManager.ActivateObjective(3);
                    // Level 1 halts spawning again after dialogue 4 and restarts it when dialogue
                    // 5 ends.
                    EnemyManager.SetPause(true);
                }
                else if (dialogID == 5)
                {
                    ObjectiveManager.ActivateObjective(4);
                    EnemyManager.SetPause(false);
                }
            }
            else if (data.SelectedLevelGet() == 2)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
            }
            else if (data.SelectedLevelGet() == 3)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                }
                else if (dialogID == 3)
                {
                    ObjectiveManager.ActivateObjective(3);
                    EnemyManager.SetPause(false);
                }
            }
            else if (data.SelectedLevelGet() == 4)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                    EnemyManager.SetPause(false);
                }
                else if (dialogID == 3)
                {
                    ObjectiveManager.ActivateObjective(3);

                    // Objective 3 here also gets an alert ping when it is activated.
                    GameUIManager.TriggerAlertPing();
                }
            }
            else if (data.SelectedLevelGet() == 5)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
            }
            else if (data.SelectedLevelGet() == 6)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
            }
            else if (data.SelectedLevelGet() == 7)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
            }
            else if (data.SelectedLevelGet() == 8)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
            }
            else if (data.SelectedLevelGet() == 9)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);

                    GameUIManager.TriggerAlertPing();
                }
            }
            else if (data.SelectedLevelGet() == 10)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                }
            }
            else if (data.SelectedLevelGet() == 11)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                    EnemyManager.SetPause(false);
                }
                else if (dialogID == 99) //Failure
                {
                    // The failure sequence starts only once the failure line is dismissed, not at
                    // the moment the objective fails.
                    LevelManager.ActivateFailureSequence();
                }
            }
            else if (data.SelectedLevelGet() == 12)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                }
                else if (dialogID == 3)
                {
                    ObjectiveManager.ActivateObjective(3);
                    EnemyManager.SetPause(false);
                }
            }
            else if (data.SelectedLevelGet() == 13)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                    EnemyManager.SetPause(false);
                }
            }
            else if (data.SelectedLevelGet() == 14)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                    EnemyManager.SetPause(false);
                }
                else if (dialogID == 3)
                {
                    ObjectiveManager.ActivateObjective(3);
                    EnemyManager.SetPause(false);
                }
            }
            else if (data.SelectedLevelGet() == 15)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                }
                else if (dialogID == 3)
                {
                    ObjectiveManager.ActivateObjective(3);
                }
            }
            else if (data.SelectedLevelGet() == 16)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                    EnemyManager.SetPause(false);
                }
                else if (dialogID == 3)
                {
                    ObjectiveManager.ActivateObjective(3);
                    EnemyManager.SetPause(false);
                }
            }
            else if (data.SelectedLevelGet() == 17)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
                else if (dialogID == 2)
                {
                    ObjectiveManager.ActivateObjective(2);
                    EnemyManager.SetPause(false);
                }
                else if (dialogID == 3)
                {
                    ObjectiveManager.ActivateObjective(3);

                    GameUIManager.TriggerAlertPing();
                }
            }
            else if (data.SelectedLevelGet() == 18)
            {
                if (dialogID == 1)
                {
                    ObjectiveManager.ActivateObjective(1);
                }
            }
        }
    }

    /// <summary>
    /// Maps the level and completed objective to the next dialogue, whose id later returns to
    /// DialogFinished. In most levels the last objective starts a short dialogue with pauseGame
    /// true, so the clock stays stopped until it is dismissed. Level 8 has no entry, so completing
    /// its objectives starts no dialogue.
    /// </summary>
    protected void CheckForObjectiveCompleteDialog(int objectiveID)
    {
        PersistentData data = PersistentDataManager.GetData();
        if (data.SelectedGameModeGet() == GameMode.Campaign
            && data.SelectedCampaignGet() == 1)
        {
            if (data.SelectedLevelGet() == 0)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11, 12 }, 2);
                }
                else if (objectiveID == 2)
                {
                    // Level 0's second objective starts no dialogue: it activates objective 3
                    // directly and fires the station EMP.
                    ObjectiveManager.ActivateObjective(3);
                    StructureManager.SpaceStationActivateEMP();
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 20 }, 3, true);
                }
            }
            else if (data.SelectedLevelGet() == 1)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11, 12 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20, 21, 22 }, 4);
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 30, 31, 32, 33 }, 5);
                }
                else if (objectiveID == 4)
                {
                    StartNewDialog(new int[] { 40 }, 6);
                }
            }
            else if (data.SelectedLevelGet() == 2)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10 }, 2, true);
                }
            }
            else if (data.SelectedLevelGet() == 3)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11, 12 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20, 21, 22 }, 3);
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 30 }, 4, true);
                }
            }
            else if (data.SelectedLevelGet() == 4)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20, 21, 22, 23, 24 }, 3, true);
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 30 }, 4, true);
                }
            }
            else if (data.SelectedLevelGet() == 5)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10 }, 2, true);
                }
            }
            else if (data.SelectedLevelGet() == 6)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10 }, 2); 
                }
            }
            else if (data.SelectedLevelGet() == 7)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10 }, 2, true);
                }
            }
            else if (data.SelectedLevelGet() == 9)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11, 12 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20 }, 3, true);
                }
            }
            else if (data.SelectedLevelGet() == 10)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10 }, 2); 
                }
                if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20 }, 3, true); 
                }
            }
            else if (data.SelectedLevelGet() == 11)
            {
                if (objectiveID == 1)
                {
                    // Enemies are paused before this dialogue starts and resumed when
                    // DialogFinished handles id 2.
                    EnemyManager.SetPause(true);
                    StartNewDialog(new int[] { 10, 11 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 30 }, 3, true);
                }
            }
            else if (data.SelectedLevelGet() == 12)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20, 21, 22, 23, 24, 25 }, 3);
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 30, 31 }, 4, true);
                }
            }
            else if (data.SelectedLevelGet() == 13)
            {
                if (objectiveID == 1)
                {
                    EnemyManager.SetPause(true);
                    StartNewDialog(new int[] { 10, 11, 12 }, 2, true);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20 }, 3, true);
                }
            }
            else if (data.SelectedLevelGet() == 14)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20, 21, 22 }, 3);
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 30 }, 4, true);
                }
            }
            else if (data.SelectedLevelGet() == 15)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11, 12 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20 }, 3);
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 30 }, 4, true);
                }
            }
            else if (data.SelectedLevelGet() == 16)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20 }, 3);
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 30 }, 4, true);
                }
            }
            else if (data.SelectedLevelGet() == 17)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11, 12 }, 2);
                }
                else if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20, 21, 22, 23 }, 3, true);
                }
                else if (objectiveID == 3)
                {
                    StartNewDialog(new int[] { 30 }, 4, true);
                }
            }
            else if (data.SelectedLevelGet() == 18)
            {
                if (objectiveID == 1)
                {
                    StartNewDialog(new int[] { 10, 11, 12 }, 2, true);
                }
            }
        }
    }

    protected void CheckForDialogAction(int dialogID, int dialogIndex)
    {
        PersistentData data = PersistentDataManager.GetData();
        if (data.SelectedGameModeGet() == GameMode.Campaign
            && data.SelectedCampaignGet() == 1
            && data.SelectedLevelGet() == 2)
        {
            if (dialogID == 1)
            {
                if (dialogIndex == 6)
                {
                    GameUIManager.RevealAndFlashPowerControlButtons();
                }
            }
        }
    }

    protected void CheckForObjectiveFailedDialog(int objectiveID)
    {
        PersistentData data = PersistentDataManager.GetData();
        if (data.SelectedGameModeGet() == GameMode.Campaign
            && data.SelectedCampaignGet() == 1)
        {
            if (data.SelectedLevelGet() == 11)
            {
                if (objectiveID == 2)
                {
                    StartNewDialog(new int[] { 20 }, 99, true); //99 sets failure
                }
            }
        }
    }

    protected void CheckForTriggerEvent(int eventID)
    {
        PersistentData data = PersistentDataManager.GetData();
        if (data.SelectedGameModeGet() == GameMode.Campaign
            && data.SelectedCampaignGet() == 1)
        {

        }
    }

    /// <summary>
    /// Builds the camera sequence run after level 0's second dialogue; the array is handed whole to
    /// GameCameraController.StartCutsceneCam.
    /// </summary>
    protected GameCameraController.CutsceneData[] GetPrologueCutsceneData()
    {
        return new GameCameraController.CutsceneData[]
        {
            new GameCameraController.CutsceneData(new Vector3(10, -10, -5), new Vector3(-10, 20, 5), new Vector3(10, -10, -6), new Vector3(-10, 20, 5), 5),
            new GameCameraController.CutsceneData(new Vector3(10, -25, -6), new Vector3(30, 50, 10), new Vector3(-10, -25, -6), new Vector3(40, 50, 10), 10),
            new GameCameraController.CutsceneData(new Vector3(25, 0, -8), new Vector3(-50, -20, 5), new Vector3(13, 0, -5), new Vector3(-50, -10, 5), 15),
        };
    }

    #endregion Dialog Triggers!
}
