// Stand-in for the GameSparks client SDK: requests are answered at once by a small local in-memory server (GSLocalServer).
using System;
using System.Collections.Generic;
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

	public class GSRequestData : GSData
	{
		public GSRequestData AddString(string key, string value) { BaseData[key] = value; return this; }
		public GSRequestData AddNumber(string key, long value) { BaseData[key] = value; return this; }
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
			Available = GSLocalServer.Reachable;
			GameSparksAvailable?.Invoke(Available);
		}

		public static void Disconnect()
		{
			bool was = Available;
			Available = false; GSLocalServer.m_AuthedPlayer = null;
			if (was) GameSparksAvailable?.Invoke(false);
		}
	}

	// The local server behind the stand-in. Host/tests may change Reachable, the player and the sector store.
	public static class GSLocalServer
	{
		public const string SectorListEventKey = "GET_SECTORS";
		public static bool Reachable = true;
		public static string PlayerDisplayName = string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName;
		public static string PlayerId = "local-" + PlayerDisplayName;
		// Each sector: name, ownerPlayerID (string), crystalCurrent, crystalTotal, crystalSeed (numbers).
		public static readonly List<GSData> Sectors = new List<GSData>();
		internal static string m_AuthedPlayer;

		static GSLocalServer()
		{
			for (int i = 0; i < 3; i++)
			{
				Sectors.Add(new GSData(new Dictionary<string, object> {
					{ "name", "Sector " + (i + 1) }, { "ownerPlayerID", i == 0 ? "" : "player" + (i + 1) },
					{ "crystalCurrent", 5000L * (i + 1) }, { "crystalTotal", 10000L * (i + 1) }, { "crystalSeed", 1000L + 97L * i } }));
			}
		}

		internal static T Answer<T>(T response, Func<T, string> work) where T : GSTypedResponse
		{
			GS.Initialise();
			string error = !GS.Available ? "timeout" : work(response);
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
		public bool? NewPlayer { get; internal set; }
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
		private string m_DisplayName;
		public DeviceAuthenticationRequest SetDisplayName(string displayName) { m_DisplayName = displayName; return this; }
		public void Send(Action<AuthenticationResponse> callback)
		{
			callback?.Invoke(GSLocalServer.Answer(new AuthenticationResponse(), r =>
			{
				if (!string.IsNullOrEmpty(m_DisplayName)) GSLocalServer.PlayerDisplayName = m_DisplayName;
				r.NewPlayer = GSLocalServer.m_AuthedPlayer == null;
				GSLocalServer.m_AuthedPlayer = r.UserId = GSLocalServer.PlayerId;
				r.DisplayName = GSLocalServer.PlayerDisplayName;
				return null;
			}));
			if (GS.Authenticated) GS.GameSparksAuthenticated?.Invoke(GSLocalServer.PlayerId);
		}
	}

	// The local server cannot check a Game Center signature with Apple: a complete request is refused as unauthorised.
	public class GameCenterConnectRequest
	{
		private readonly Dictionary<string, object> m_Data = new Dictionary<string, object>();
		private GameCenterConnectRequest Set(string key, object value) { m_Data[key] = value; return this; }
		public GameCenterConnectRequest SetDisplayName(string displayName) { return Set("displayName", displayName); }
		public GameCenterConnectRequest SetExternalPlayerId(string externalPlayerId) { return Set("externalPlayerId", externalPlayerId); }
		public GameCenterConnectRequest SetPublicKeyUrl(string publicKeyUrl) { return Set("publicKeyUrl", publicKeyUrl); }
		public GameCenterConnectRequest SetSalt(string salt) { return Set("salt", salt); }
		public GameCenterConnectRequest SetSignature(string signature) { return Set("signature", signature); }
		public GameCenterConnectRequest SetTimestamp(long timestamp) { return Set("timestamp", timestamp); }
		public void Send(Action<AuthenticationResponse> callback)
		{
			callback?.Invoke(GSLocalServer.Answer(new AuthenticationResponse(), r =>
				m_Data.ContainsKey("externalPlayerId") && m_Data.ContainsKey("signature") && m_Data.ContainsKey("publicKeyUrl") ? "NOTAUTHORIZED" : "REQUIRED"));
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

	// The local server knows one event: SectorListEventKey, answering ScriptData "sectors" (from attribute "offset", at most "count").
	public class LogEventRequest
	{
		private string m_Key;
		private readonly GSRequestData m_Attributes = new GSRequestData();
		public LogEventRequest SetEventKey(string eventKey) { m_Key = eventKey; return this; }
		public LogEventRequest SetEventAttribute(string key, string value) { m_Attributes.AddString(key, value); return this; }
		public LogEventRequest SetEventAttribute(string key, long value) { m_Attributes.AddNumber(key, value); return this; }
		public void Send(Action<LogEventResponse> callback)
		{
			callback?.Invoke(GSLocalServer.Answer(new LogEventResponse(), r =>
			{
				if (GSLocalServer.m_AuthedPlayer == null) return "NOTAUTHORIZED";
				if (m_Key != GSLocalServer.SectorListEventKey) return "eventKey INVALID";
				int from = Math.Max(0, m_Attributes.GetInt("offset") ?? 0), n = Math.Max(0, Math.Min(m_Attributes.GetInt("count") ?? int.MaxValue, GSLocalServer.Sectors.Count - from));
				r.ScriptData = new GSData(new Dictionary<string, object> { { "sectors", from < GSLocalServer.Sectors.Count ? GSLocalServer.Sectors.GetRange(from, n) : new List<GSData>() } });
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
