using System;
using System.Collections;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Talks to the game's own server. Its address is the GAME_SERVER_URL environment variable, read
/// once; without it the game is offline: no server info and no device token sent. Requests run
/// as coroutines on a hidden object made on first use.
/// </summary>
public class CommsManager : MonoBehaviour
{
	/// <summary>
	/// What GET /serverinfo answers, as JSON: {"newsString": "...", "saleBonus": [0, 10, ...]}.
	/// </summary>
	public class ServerInfoData
	{
		public string newsString;
		public int[] saleBonus = new int[0];
	}

	protected static CommsManager m_Instance = null;
	protected static string m_ServerURL = null;
	protected static bool m_bServerURLRead = false;

	protected ServerInfoData m_ServerInfoData = null;
	protected bool m_bServerInfoRequested = false;

	void Awake()
	{
		m_Instance = this;
	}

	/// <summary>
	/// Null until the server has answered. The first call starts the request.
	/// </summary>
	public static ServerInfoData GetServerInfoData()
	{
		if (GetServerURL() == null)
		{
			return null;
		}

		CommsManager comms = GetInstance();
		if (!comms.m_bServerInfoRequested)
		{
			comms.m_bServerInfoRequested = true;
			comms.StartCoroutine(comms.RunRequest(new WWW(GetServerURL() + "/serverinfo"), comms.OnServerInfoReceived));
		}
		return comms.m_ServerInfoData;
	}

	/// <summary>
	/// POSTs the token as the form field "deviceToken" to /devicetoken; the callback gets the
	/// finished request.
	/// </summary>
	public static void SendNotificationDeviceToken(string deviceToken, Action<WWW> callback)
	{
		if (GetServerURL() == null)
		{
			Debug.Log("CommsManager: offline (no GAME_SERVER_URL), device token not sent");
			return;
		}

		WWWForm form = new WWWForm();
		form.AddField("deviceToken", deviceToken);
		CommsManager comms = GetInstance();
		comms.StartCoroutine(comms.RunRequest(new WWW(GetServerURL() + "/devicetoken", form), callback));
	}

	protected IEnumerator RunRequest(WWW request, Action<WWW> callback)
	{
		while (!request.isDone)
		{
			yield return null;
		}

		if (callback != null)
		{
			callback(request);
		}
	}

	protected void OnServerInfoReceived(WWW request)
	{
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.Log("Server info comms error: " + request.error);
			return;
		}

		try
		{
			ServerInfoData info = JsonSerializer.Deserialize<ServerInfoData>(request.text, new JsonSerializerOptions { IncludeFields = true });
			if (info != null && info.saleBonus == null)
			{
				info.saleBonus = new int[0];
			}
			m_ServerInfoData = info;
		}
		catch (JsonException e)
		{
			Debug.Log("Server info is not valid JSON: " + e.Message);
		}
	}

	protected static string GetServerURL()
	{
		if (!m_bServerURLRead)
		{
			m_bServerURLRead = true;
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			m_ServerURL = string.IsNullOrWhiteSpace(url) ? null : url.Trim().TrimEnd('/');
		}
		return m_ServerURL;
	}

	protected static CommsManager GetInstance()
	{
		if (m_Instance == null)
		{
			GameObject commsObject = new GameObject("CommsManager");
			DontDestroyOnLoad(commsObject);
			m_Instance = commsObject.AddComponent<CommsManager>();
		}
		return m_Instance;
	}
}
