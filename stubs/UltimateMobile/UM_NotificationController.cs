// Stand-in for Ultimate Mobile local/push notifications: nothing is posted to the system; as on a device, the scheduled list and the
// next id last across starts, in notifications.json in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using SA.Common.Pattern;

public class UM_PushRegistrationResult : UM_BaseResult
{
	public string deviceId = string.Empty;
}

public class UM_LocalNotification
{
	public int Id;
	public string Title, Message;
	public int Seconds;
	public DateTime FireTimeUtc;
}

public class UM_NotificationController : Singleton<UM_NotificationController>
{
	private class Store
	{
		public int NextId = 1;
		public List<UM_LocalNotification> Scheduled = new List<UM_LocalNotification>();
	}

	public static event Action<UM_PushRegistrationResult> OnPushIdLoadResult;
	/// <summary>
	/// The id is a new random value on each run, not a token from a platform push service, so it
	/// changes at every start. RetrieveDevicePushId reports success with it at once.
	/// </summary>
	private static readonly string s_DeviceId = "local-" + Guid.NewGuid().ToString("N");
	private static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { IncludeFields = true };

	private static string StorePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "notifications.json"); } }

	private static Store Load() { return File.Exists(StorePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(StorePath), s_Json) : new Store(); }

	private static void Save(Store store) { File.WriteAllText(StorePath, JsonSerializer.Serialize(store, s_Json)); }

	public IReadOnlyList<UM_LocalNotification> ScheduledNotifications { get { return Load().Scheduled; } }

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		Store store = Load();
		var n = new UM_LocalNotification { Id = store.NextId++, Title = title, Message = message, Seconds = seconds, FireTimeUtc = DateTime.UtcNow.AddSeconds(seconds) };
		store.Scheduled.Add(n);
		Save(store);
		return n.Id;
	}

	public void CancelLocalNotification(int id) { Store store = Load(); store.Scheduled.RemoveAll(n => n.Id == id); Save(store); }
	public void CancelAllLocalNotifications() { Store store = Load(); store.Scheduled.Clear(); Save(store); }
	public void RetrieveDevicePushId() { OnPushIdLoadResult?.Invoke(new UM_PushRegistrationResult { IsSucceeded = true, deviceId = s_DeviceId }); }
}
