// Stand-in for the GCM push notification plugin: keeps the callbacks and notifications it is given; there is no network,
// so registering yields a made-up registration id at once.
using System;
using System.Collections.Generic;

public static class GCM
{
	private static Action<string> s_errorCallback;
	private static Action<Dictionary<string, object>> s_messageCallback;
	private static Action<string> s_registeredCallback;
	private static Action<string> s_unregisteredCallback;
	private static Action<int> s_deleteMessagesCallback;
	private static string[] s_senderIds;
	private static bool s_notificationsEnabled;
	private static string s_toast;
	private static string s_registrationId = string.Empty;
	private static readonly List<string> s_localNotifications = new List<string>();

	public static void Initialize()
	{
	}

	public static void SetErrorCallback(Action<string> callback)
	{
		s_errorCallback = callback;
	}

	public static void SetMessageCallback(Action<Dictionary<string, object>> callback)
	{
		s_messageCallback = callback;
	}

	public static void SetRegisteredCallback(Action<string> callback)
	{
		s_registeredCallback = callback;
	}

	public static void SetUnregisteredCallback(Action<string> callback)
	{
		s_unregisteredCallback = callback;
	}

	public static void SetDeleteMessagesCallback(Action<int> callback)
	{
		s_deleteMessagesCallback = callback;
	}

	// The sender ids are kept; no server is asked: the id is made from the first sender id and handed to the registered callback.
	public static void Register(string[] senderIds)
	{
		s_senderIds = senderIds;
		s_registrationId = "gcm-" + senderIds[0];
		if (s_registeredCallback != null) s_registeredCallback(s_registrationId);
	}

	// Empty until registered.
	public static string GetRegistrationId()
	{
		return s_registrationId;
	}

	// Nothing is shown; the message is kept.
	public static void ShowToast(string message)
	{
		s_toast = message;
	}

	public static void setNotificationsEnabled(bool enabled)
	{
		s_notificationsEnabled = enabled;
	}

	public static void setLocalNotification(string title, string message, string tickerText, int secondsFromNow)
	{
		s_localNotifications.Add(message);
	}

	// The local notifications set and not yet cancelled (the player's `show` prints them).
	public static IList<string> LocalNotifications
	{
		get { return s_localNotifications; }
	}

	public static void cancelAllNotification()
	{
		s_localNotifications.Clear();
	}
}
