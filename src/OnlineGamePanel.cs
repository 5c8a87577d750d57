/*
 * Shows the player's online status and the current sector, read from GameSparksManager. Start
 * looks up the child Text labels by path once, and Update then rewrites every label on each frame.
 * The buttons hide the panel, ask for the next sector, or store the online level selections and
 * load the online level. Unity runs Start before the first Update, so the label fields are set
 * before they are written.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;       // required for Coroutines
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;

public class OnlineGamePanel : MonoBehaviour
{
    // Use this for initialization

    protected Text m_TextConnection;
    protected Text m_TextAuthenticated;
    protected Text m_TextGameCenter;
    protected Text m_TextPlayerName;
    protected Text m_TextPlayerID;

    protected Text m_TextSecName;
    protected Text m_TextSecCrystal;
    protected Text m_TextSecOwnedPlayer;

    void Start()
    {
        // The paths are relative to this panel's transform. If a child is renamed or moved, Find
        // returns null and GetComponent throws here.
        m_TextConnection = transform.Find("InfoPanel/ConnectedLabel").GetComponent<Text>();
        m_TextAuthenticated = transform.Find("InfoPanel/PlayerAuthenticatedLabel").GetComponent<Text>();
        m_TextGameCenter = transform.Find("InfoPanel/PlayerGameCenterLabel").GetComponent<Text>();
        m_TextPlayerName = transform.Find("InfoPanel/PlayerNameLabel").GetComponent<Text>();
        m_TextPlayerID = transform.Find("InfoPanel/PlayerIDLabel").GetComponent<Text>();

        m_TextSecName = transform.Find("SectorPanel/NameLabel").GetComponent<Text>();
        m_TextSecCrystal = transform.Find("SectorPanel/CrystalLabel").GetComponent<Text>();
        m_TextSecOwnedPlayer = transform.Find("SectorPanel/OwnedPlayerLabel").GetComponent<Text>();
    }



    // Update is called once per frame
    void Update()
    {
        UpdateControlsToData();
    }


    public void BackButtonPressed()
    {
        gameObject.SetActive(false);
    }

    public void FindSectorButtonPressed()
    {
        // This only asks for the next sector. The sector labels pick up the result through the
        // per-frame polling in UpdateControlsToData.
        GameSparksManager.NextSector();
    }

    public void PlayButtonPressed()
    {
        // Play does nothing until a sector has been loaded, so pressing it before a sector arrives
        // has no effect.
        if (GameSparksManager.GetCurrentSectorData() != null)
        {
            var data = PersistentDataManager.GetData();
            data.SelectedLevelSet(1);                // Level 1
            data.SelectedDifficultySet(Difficulty.Normal);   // Normal
            data.SelectedGameModeSet(GameMode.Online);       // Online

            // The save comes before the level switch, so the stored level, difficulty and mode are
            // written before the new scene loads.
            PersistentDataManager.Save();

            FrontendManager.SwitchToLevel("Online1", true);
        }
    }

    /// <summary>
    /// This is polled every frame rather than driven by events, so the display is at most one frame
    /// behind GameSparksManager. The three sector labels fall back to "Unknown" together whenever
    /// no sector data exists.
    /// </summary>
    protected void UpdateControlsToData()
    {
        if (GameSparksManager.IsConnected())
        {
            m_TextConnection.text = "Connected";
        }
        else
        {
            m_TextConnection.text = "Not Connected";
        }

        if (GameSparksManager.IsPlayerAuthenticated())
        {
            m_TextAuthenticated.text = "Yes";
        }
        else
        {
            m_TextAuthenticated.text = "No";
        }

        if (GameSparksManager.IsPlayerGameCenterAuthenticated())
        {
            m_TextGameCenter.text = "Yes";
        }
        else
        {
            m_TextGameCenter.text = "No";
        }

        m_TextPlayerName.text = GameSparksManager.GetPlayerName();
        m_TextPlayerID.text = GameSparksManager.GetPlayerID();

        SectorData sectorData = GameSparksManager.GetCurrentSectorData();
        if (sectorData != null)
        {
            m_TextSecName.text = sectorData.name;
            // The crystal count is turned into text, and the owner is shown as the raw player ID
            // rather than a name.
            m_TextSecCrystal.text = sectorData.crystalCurrent.ToString();
            m_TextSecOwnedPlayer.text = sectorData.ownerPlayerID;
        }
        else
        {
            m_TextSecName.text = "Unknown";
            m_TextSecCrystal.text = "Unknown";
            m_TextSecOwnedPlayer.text = "Unknown";
        }
    }
}
