// Stand-in for Ultimate Mobile local/push notifications: schedules are kept in memory (nothing is posted to the system).
using System;
using System.Collections.Generic;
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
	public static event Action<UM_PushRegistrationResult> OnPushIdLoadResult;
	private static readonly string s_DeviceId = "local-" + Guid.NewGuid().ToString("N");
	private static int s_NextId = 1;
	private readonly List<UM_LocalNotification> m_Scheduled = new List<UM_LocalNotification>();

	public IReadOnlyList<UM_LocalNotification> ScheduledNotifications { get { return m_Scheduled; } }

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		var n = new UM_LocalNotification { Id = s_NextId++, Title = title, Message = message, Seconds = seconds, FireTimeUtc = DateTime.UtcNow.AddSeconds(seconds) };
		m_Scheduled.Add(n);
		return n.Id;
	}

	public void CancelLocalNotification(int id) { m_Scheduled.RemoveAll(n => n.Id == id); }
	public void CancelAllLocalNotifications() { m_Scheduled.Clear(); }
	public void RetrieveDevicePushId() { OnPushIdLoadResult?.Invoke(new UM_PushRegistrationResult { IsSucceeded = true, deviceId = s_DeviceId }); }
}
