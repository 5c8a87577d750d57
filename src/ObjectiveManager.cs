/*
 * Watches the current level's objectives every frame. It reports completions and failures to the
 * dialog system and keeps the goal text of an active objective. Once every objective is complete
 * and no dialog is running, it starts the level's victory sequence. Objectives load in Start, and
 * online mode activates objective 1 straight away.
 */
using UnityEngine;

public class ObjectiveManager : MonoBehaviour
{
    private Objective[] m_Objectives = null;
    private string m_ActiveObjectiveGoalText = null;

    protected static ObjectiveManager m_Instance = null;

	// Use this for initialization
	private void Awake()
    {
        m_Instance = this;
	}

    private void Start()
    {
        m_Objectives = ObjectiveData.GetObjectivesForLevel();

        if (PersistentDataManager.GetData().SelectedGameModeGet() == GameMode.Online)
        {
            ActivateObjective(1);
        }
    }

	// Update is called once per frame
	private void Update()
    {
	    if (m_Objectives != null && m_Objectives.Length > 0)
        {
            bool anyOn = false;
            bool allFinished = true;
            foreach(Objective o in m_Objectives)
            {
                // Dialog notifications go out only when CheckCompletion returns true; the status
                // is then read to choose between the completed and failed calls.
                if (o.CheckCompletion())
                {
                    if (o.m_Status == Objective.Status.Complete)
                    {
                        Debug.Log("Objective " + o.m_ID + " complete!");
                        DialogManager.ObjectiveHasBeenCompleted(o.m_ID);
                    }
                    else if(o.m_Status == Objective.Status.Failed)
                    {
                        Debug.Log("Objective " + o.m_ID + " failed!");
                        DialogManager.ObjectiveHasBeenFailed(o.m_ID);
                    }
                }

                if (o.m_Status == Objective.Status.Active)
                {
                    anyOn = true;
                    // With several objectives active, the last one in the array decides the stored
                    // goal text.
                    m_ActiveObjectiveGoalText = o.GetGoalText();
                }

                // A failed objective counts as unfinished, so any failure keeps victory from being
                // triggered here.
                if (o.m_Status != Objective.Status.Complete)
                {
                    allFinished = false;
                }
            }

            if (!anyOn)
            {
                GameUIManager.HideObjective();
            }

            // victory doesn't happen while the last dialog is spoken (e.g. special victory dialogs!)
            if (allFinished && !DialogManager.IsDialogInProgress())
            {
                // This is reached every frame while the conditions hold; ActivateVictorySequence's
                // own flag makes every call after the first return false.
                LevelManager.ActivateVictorySequence();
            }
        }
    }

    public static void ActivateObjective(int id)
    {
        if (m_Instance)
        {
            foreach (Objective o in m_Instance.m_Objectives)
            {
                // The loop does not stop at the first match, so every objective with this ID is
                // activated.
                if (o.m_ID == id)
                {
                    o.Activate();

                    Debug.Log("Objective " + id.ToString() + " activated");

                    // Activation happens even without a text key; only the on-screen objective
                    // display is skipped.
                    if (o.m_TextKey != string.Empty)
                    {
                        GameUIManager.ShowObjective(TextDataManager.GetText(o.m_TextKey));
                    }
                }
            }
        }
    }

    public static string GetActiveObjectiveGoalText()
    {
        // Stays null until Update has seen an active objective, and keeps the last text after that
        // objective ends.
        return m_Instance.m_ActiveObjectiveGoalText;
    }
}
