using UnityEngine;
using UnityEngine.SocialPlatforms;
using GameSparks.Core;
using GameSparks.Api.Requests;

/// <summary>
/// Holds the player profile and the sector list. The static accessors all accept a missing instance
/// and return empty values or null.
/// </summary>
public class GameSparksManager : MonoBehaviour
{
    //REGION - SINGLETON
    protected static GameSparksManager m_Instance = null;

    // Use this for initialization
    void Awake()
    {
        // Any later copy destroys its whole GameObject, so the first instance and the data it
        // holds are kept.
        if (m_Instance != null && m_Instance != this)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        m_Instance = this;
        GS.GameSparksAvailable += CallBack_GSAvailable;
        GS.GameSparksAuthenticated += CallBack_GSAuthenticated;
    }

    private const bool LOGGING_ON = true;   //when connected to a server, we have the option of seeing logging information - useful for working out what went wrong.

    //store the player details
    protected string m_PlayerName = string.Empty;
    protected string m_PlayerID = string.Empty;
    protected bool m_PlayerGameCenterAuth;

    //store the current sector data & give it an index, the data inside m_SectorData will represent all the sectors
    protected int m_SectorDataViewIndex;
    /// <summary>
    /// m_SectorDataViewIndex indexes this array. NextSector treats an index of -1 as having no
    /// sector and stops advancing.
    /// </summary>
    protected SectorData[] m_SectorData;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The connection runs as a chain: availability starts device authentication, and
    /// authentication then requests the player details.
    /// </summary>
    protected void CallBack_GSAvailable(bool available)
    {
        if (available)
        {
            Debug.Log("GameSparksManager: GAMESPARKS AVAILABLE");

            //start the process of connected to the server ... but realize this is just the beginning of the authentication process...
            CommsDeviceAuthenticate();
        }
        else
        {
            Debug.Log("GameSparksManager: GAMESPARKS UNAVAILABLE");
        }
    }

    /// <summary>
    /// Authentication supplies only the ID. The name and other details come from the follow-up
    /// request.
    /// </summary>
    protected void CallBack_GSAuthenticated(string playerID)
    {
        Debug.Log("GameSparksManager: Player Authenticated: " + playerID);

        //attempt to grab more player details from the server
        CommsRequestPlayerDetails();
    }

    public static void CommsDeviceAuthenticate()
    {
        if (!m_Instance)
        {
            return;
        }
        new DeviceAuthenticationRequest().Send(response => { if (response.HasErrors) Debug.Log("GameSparksManager: Device Authentication Failed"); });
    }

    public static void CommsGameCenterAuthenticate(string displayName, string playerID, string publicKeyUrl, string salt, string signature, long timestamp)
    {
        if (!m_Instance)
        {
            return;
        }
    }

    public static void CommsRequestPlayerDetails()
    {
        if (!m_Instance)
        {
            return;
        }
        new AccountDetailsRequest().Send(response =>
        {
            if (!response.HasErrors && m_Instance)
            {
                m_Instance.m_PlayerName = response.DisplayName;
                m_Instance.m_PlayerID = response.UserId;
                CommsRequestSectorData();
            }
        });
    }

    public static void CommsRequestSectorData()
    {
        if (!m_Instance)
        {
            return;
        }
        // The new list replaces the old one and is viewed from its first sector, or -1 when empty.
        new LogEventRequest().SetEventKey("GET_SECTORS").Send(response =>
        {
            if (!response.HasErrors && m_Instance)
            {
                var sectors = response.ScriptData.GetGSDataList("sectors");
                m_Instance.m_SectorData = new SectorData[sectors.Count];
                for (int i = 0; i < sectors.Count; i++)
                {
                    m_Instance.m_SectorData[i] = new SectorData { name = sectors[i].GetString("name"), ownerPlayerID = sectors[i].GetString("ownerPlayerID"), crystalCurrent = sectors[i].GetInt("crystalCurrent") ?? 0, crystalTotal = sectors[i].GetInt("crystalTotal") ?? 0, crystalSeed = sectors[i].GetInt("crystalSeed") ?? 0 };
                }
                m_Instance.m_SectorDataViewIndex = sectors.Count > 0 ? 0 : -1;
            }
        });
    }

    //Can use these functions to quickly check the status of what is going on.
    public static bool IsConnected()
    {
        return GS.Available;
    }

    public static bool IsPlayerAuthenticated()
    {
        return GS.Authenticated;
    }

    public static string GetPlayerName()
    {
        // The name, ID and Game Center flag are returned only when connected and authenticated.
        // Otherwise the result is empty or false.
        if (m_Instance && IsConnected() && IsPlayerAuthenticated())
        {
            return m_Instance.m_PlayerName;
        }
        return string.Empty;
    }

    public static string GetPlayerID()
    {
        if (m_Instance && IsConnected() && IsPlayerAuthenticated())
        {
            return m_Instance.m_PlayerID;
        }
        return string.Empty;
    }

    public static bool IsPlayerGameCenterAuthenticated()
    {
        if (m_Instance && IsConnected() && IsPlayerAuthenticated())
        {
            return m_Instance.m_PlayerGameCenterAuth;
        }
        return false;
    }

    /// <summary>
    /// Returns null when there is no instance or the view index is outside the array. In offline
    /// debug mode a fixed test sector is built on the first call and then always returned, whatever
    /// the index.
    /// </summary>
    public static SectorData GetCurrentSectorData()
    {
        if (m_Instance)
        {
            if (GlobalDefines.DEBUG_FORCE_OFFLINE_SECTOR_DATA)
            {
                if (m_Instance.m_SectorData == null)
                {
                    //make the fill data
                    m_Instance.m_SectorData = new SectorData[1];
                    m_Instance.m_SectorData[0] = new SectorData();
                    m_Instance.m_SectorData[0].crystalTotal = 10000;
                    m_Instance.m_SectorData[0].crystalCurrent = 5000;
                    m_Instance.m_SectorData[0].crystalSeed = 1120;
                    m_Instance.m_SectorData[0].name = "mrboombastic";
                    m_Instance.m_SectorData[0].ownerPlayerID = "winston";
                    // Assumes SectorData already allocates enemyWavesQuantityCoef with at least 7
                    // entries, or this line throws.
                    m_Instance.m_SectorData[0].enemyWavesQuantityCoef[6] = 10f;

                    m_Instance.m_SectorDataViewIndex = 0;
                }
                return m_Instance.m_SectorData[0];
            }
            
            if (m_Instance.m_SectorDataViewIndex >= 0 && m_Instance.m_SectorData != null && m_Instance.m_SectorDataViewIndex < m_Instance.m_SectorData.Length)
            {
                return m_Instance.m_SectorData[m_Instance.m_SectorDataViewIndex];
            }
        }

        return null;
    }

    public static void NextSector()
    {
        // Offline mode holds only one fixed sector, so the index is never moved.
        if (GlobalDefines.DEBUG_FORCE_OFFLINE_SECTOR_DATA)
        {
            //do nothing in offline debug mode
            return;
        }

        if (m_Instance)
        {
            if (m_Instance.m_SectorDataViewIndex == -1)
            {
                return;
            }

            // Moving past the last loaded sector, or having none, requests more data. The index
            // stays past the end, so GetCurrentSectorData returns null until the array is
            // replaced.
            m_Instance.m_SectorDataViewIndex++;
            if (m_Instance.m_SectorData == null || (m_Instance.m_SectorData != null && m_Instance.m_SectorDataViewIndex >= m_Instance.m_SectorData.Length))
            {
                CommsRequestSectorData();
            }
        }
    }
}
