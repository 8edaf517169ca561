// Stand-in for the GCM push notification plugin: keeps the callbacks and notifications it is given; there is no network, so registration never yields an id.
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

	// The sender ids are kept; no server is asked, so the registered callback is never called.
	public static void Register(string[] senderIds)
	{
		s_senderIds = senderIds;
	}

	// Empty until registered, which never happens here.
	public static string GetRegistrationId()
	{
		return string.Empty;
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

	public static void cancelAllNotification()
	{
		s_localNotifications.Clear();
	}
}
