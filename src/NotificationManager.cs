/*
 * Schedules and cancels local notifications through UM_NotificationController and registers for
 * push on Init. Each kind of notification keeps one pending id in PersistentData. The old id is
 * cancelled and cleared before a new one is scheduled, and the new id is then stored and saved, so
 * at most one of each kind is pending. Init runs once and requests the device push id; on success
 * the id is sent to the server through CommsManager and the reply is only logged.
 */
using UnityEngine;
using SA.Common.Pattern;

public static class NotificationManager
{
	private static bool m_bInitDone = false;

	public static void Init()
	{
		if (!m_bInitDone)
		{
			ResetApplicationBadgeNumber();
			InitPush();

			m_bInitDone = true;
		}
	}

	/// <summary>
	/// Always cancels the pending daily quest reminder, then schedules one a day ahead only while a
	/// quest slot is free.
	/// </summary>
	public static void UpdateDailyQuestNotifications()
	{
		PersistentData data = PersistentDataManager.GetData();

		CancelPendingNotification (data.DailyQuestGetNotificationID());
		data.DailyQuestClearNotificationID();
		if (DailyQuestManager.GetNumAvailableQuestSlots() > 0) {
			int notificationID = SendLocalNotification( Utils.SystemGetTimeSecondsForOneDay(), TextDataManager.GetText("DailyQuestNotificationTitle"), TextDataManager.GetText("DailyQuestNotification") );
			data.DailyQuestSetNotificationID( notificationID );
			PersistentDataManager.Save();
		}
	}

	/// <summary>
	/// Replaces any pending timed-reward notification with one firing secondsDelay seconds from
	/// now.
	/// </summary>
	public static void SendTimedRewardNotification( int secondsDelay )
	{
		PersistentData data = PersistentDataManager.GetData();
		CancelPendingNotification (data.TimedRewardGetNotificationID());
		data.TimedRewardClearNotificationID();
		int notificationID = SendLocalNotification( secondsDelay, TextDataManager.GetText("TimedRewardNotificationTitle"), TextDataManager.GetText("TimedRewardNotification") );
		data.TimedRewardSetNotificationID( notificationID );
		PersistentDataManager.Save();
	}

	/// <summary>
	/// Returns the controller's id, which callers store and later pass to
	/// CancelPendingNotification.
	/// </summary>
	public static int SendLocalNotification( int secondsDelay, string titleText, string messageText )
	{
		return UM_NotificationController.instance.ScheduleLocalNotification (titleText, messageText, secondsDelay);
	}

	public static void CancelPendingNotification( int id )
	{
		// Negative ids are skipped, so an id that holds no scheduled notification is never
		// cancelled.
		if( id >= 0 ) {
			UM_NotificationController.instance.CancelLocalNotification (id);
		}
	}

	public static void CancelAllPendingNotifications()
	{
		UM_NotificationController.instance.CancelAllLocalNotifications();
	}

	public static void ResetApplicationBadgeNumber()
	{
	}

	private static void InitPush()
	{
		// The handler is attached before the request so the result event cannot be missed.
		UM_NotificationController.OnPushIdLoadResult += OnPushIdLoaded;
		UM_NotificationController.instance.RetrieveDevicePushId();
	}

	private static void OnPushIdLoaded( UM_PushRegistrationResult res ) {
		if (res.IsSucceeded) {
			//Send information to server
			CommsManager.SendNotificationDeviceToken (res.deviceId, DeviceTokenSendCB);
		}
	}

	/// <summary>
	/// The server reply is only logged; a non-null error marks a failed send.
	/// </summary>
	private static void DeviceTokenSendCB( WWW result ){
		if (result.error != null) {
			Debug.Log ("Send Device Token Comms Error: " + result.error);
		} else {
			Debug.Log ("Send Device Token Comms Success: " + result.text);
		}
	}
}
