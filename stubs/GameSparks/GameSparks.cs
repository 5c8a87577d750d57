// Stand-in for the GameSparks client SDK: requests are answered at once by a small local server (GSLocalServer), whose
// sector list is the data folder's sectors.json when present.
using System;
using System.Collections.Generic;
using System.IO;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Core
{
	public class GSData
	{
		public GSData() : this(new Dictionary<string, object>()) { }
		public GSData(IDictionary<string, object> data) { BaseData = data; }
		public IDictionary<string, object> BaseData { get; }
		public string GetString(string key) { return BaseData.TryGetValue(key, out object v) ? v as string ?? v?.ToString() : null; }
		public long? GetLong(string key) { return BaseData.TryGetValue(key, out object v) && v != null && !(v is string) && !(v is GSData) ? Convert.ToInt64(v) : (long?)null; }
		public int? GetInt(string key) { long? v = GetLong(key); return v.HasValue ? (int)v.Value : (int?)null; }
		public List<GSData> GetGSDataList(string key) { return BaseData.TryGetValue(key, out object v) && v is IEnumerable<GSData> l ? new List<GSData>(l) : null; }
	}

	public static class GS
	{
		public static Action<bool> GameSparksAvailable { get; set; }
		public static Action<string> GameSparksAuthenticated { get; set; }
		public static bool Available { get; private set; }
		public static bool Authenticated { get { return Available && GSLocalServer.m_AuthedPlayer != null; } }

		// Starts the SDK (the GameSparksUnity component does it on Start; a request does it on first use).
		public static void Initialise()
		{
			if (Available) return;
			Available = true;
			GameSparksAvailable?.Invoke(Available);
		}
	}

	// The local server behind the stand-in.
	public static class GSLocalServer
	{
		public const string SectorListEventKey = "GET_SECTORS";
		public static string PlayerDisplayName = string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName;
		public static string PlayerId = "local-" + PlayerDisplayName;
		internal static string m_AuthedPlayer;

		// Each sector: name, ownerPlayerID (string), crystalCurrent, crystalTotal, crystalSeed (numbers). The server's data is
		// sectors.json in the data folder when it is there, as GET_SECTORS answers it ({"sectors":[...]}); else three built in.
		internal static List<GSData> Sectors()
		{
			List<GSData> sectors = new List<GSData>();
			string path = Path.Combine(UnityEngine.Application.persistentDataPath, "sectors.json");
			if (File.Exists(path))
			{
				foreach (object sector in (List<object>)((Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(path)))["sectors"])
				{
					sectors.Add(new GSData((Dictionary<string, object>)sector));
				}
				return sectors;
			}
			for (int i = 0; i < 3; i++)
			{
				sectors.Add(new GSData(new Dictionary<string, object> {
					{ "name", "Sector " + (i + 1) }, { "ownerPlayerID", i == 0 ? "" : "player" + (i + 1) },
					{ "crystalCurrent", 5000L * (i + 1) }, { "crystalTotal", 10000L * (i + 1) }, { "crystalSeed", 1000L + 97L * i } }));
			}
			return sectors;
		}

		internal static T Answer<T>(T response, Func<T, string> work) where T : GSTypedResponse
		{
			GS.Initialise();
			string error = work(response);
			if (error != null) response.Errors = new GSData(new Dictionary<string, object> { { "error", error } });
			return response;
		}
	}
}

namespace GameSparks.Api.Responses
{
	public class GSTypedResponse
	{
		public bool HasErrors { get { return Errors != null; } }
		public GSData Errors { get; internal set; }
		public GSData ScriptData { get; internal set; }
	}

	public class AuthenticationResponse : GSTypedResponse
	{
		public string UserId { get; internal set; }
		public string DisplayName { get; internal set; }
	}

	public class AccountDetailsResponse : GSTypedResponse
	{
		public string UserId { get; internal set; }
		public string DisplayName { get; internal set; }
	}

	public class LogEventResponse : GSTypedResponse { }
}

namespace GameSparks.Api.Requests
{
	public class DeviceAuthenticationRequest
	{
		public void Send(Action<AuthenticationResponse> callback)
		{
			callback?.Invoke(GSLocalServer.Answer(new AuthenticationResponse(), r =>
			{
				GSLocalServer.m_AuthedPlayer = r.UserId = GSLocalServer.PlayerId;
				r.DisplayName = GSLocalServer.PlayerDisplayName;
				return null;
			}));
			if (GS.Authenticated) GS.GameSparksAuthenticated?.Invoke(GSLocalServer.PlayerId);
		}
	}

	public class AccountDetailsRequest
	{
		public void Send(Action<AccountDetailsResponse> callback)
		{
			callback?.Invoke(GSLocalServer.Answer(new AccountDetailsResponse(), r =>
			{
				if (GSLocalServer.m_AuthedPlayer == null) return "NOTAUTHORIZED";
				r.UserId = GSLocalServer.PlayerId;
				r.DisplayName = GSLocalServer.PlayerDisplayName;
				return null;
			}));
		}
	}

	// The local server knows one event: SectorListEventKey, answering ScriptData "sectors".
	public class LogEventRequest
	{
		private string m_Key;
		public LogEventRequest SetEventKey(string eventKey) { m_Key = eventKey; return this; }
		public void Send(Action<LogEventResponse> callback)
		{
			callback?.Invoke(GSLocalServer.Answer(new LogEventResponse(), r =>
			{
				if (GSLocalServer.m_AuthedPlayer == null) return "NOTAUTHORIZED";
				if (m_Key != GSLocalServer.SectorListEventKey) return "eventKey INVALID";
				r.ScriptData = new GSData(new Dictionary<string, object> { { "sectors", GSLocalServer.Sectors() } });
				return null;
			}));
		}
	}
}

namespace GameSparks.Platforms
{
	// The SDK's scene component: keeps its object across scene loads and starts the SDK on Start.
	public class GameSparksUnity : UnityEngine.MonoBehaviour
	{
		private void Awake() { DontDestroyOnLoad(gameObject); }
		private void Start() { GS.Initialise(); }
	}
}
