using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Shared helpers: readers for parsed server JSON, string and time helpers, the device ids kept in
/// PlayerPrefs, files under Application.persistentDataPath, and the server result codes.
/// </summary>
public class SYDefine
{
	// Generic "state" of a server reply.
	public enum eRESULT
	{
		OK = 1,
		ERROR = 2,
		ACCOUNT_SUB_ID = 3,
		// account_check only: WebConnector lets state 7 through for that command alone.
		ACCOUNT_CHECK_RELOAD_USERIF_UID = 7,
	}

	// attack_result.status of a raid reply with state ERROR.
	public enum eATTACK
	{
		TIMEOUT = 1,
		INVALID_DATA = 2,
	}

	// "state" of the clan replies; 60-66 are the numbers GuildUI compares for the same messages.
	public enum ServerState
	{
		success = 1,
		already_has_clan = 60,
		invite_count_max_over = 61,
		not_found_target = 62,
		member_count_max_over = 63,
		low_clan_level = 64,
		already_gave_invitation = 65,
		not_appropriate_state = 66,
		unmatch_clan_grade = 67,
	}

	// PlayerPrefs key of the items used in the running battle (JSON).
	public const string KEY_USEITEM = "USE_ITEM";

	const string KEY_UNIQUE_ID = "UNIQUE_ID";
	const string KEY_SUB_ID = "SUB_ID";

	// Device clock minus server clock, in seconds (set from the server_date and login replies).
	public static long get_Server_SyncTime = 0;

	// Drag deltas are scaled to the 640-pixel-high layout.
	public static float resolution_height
	{
		get { return ((float)640) / ((float)Screen.height); }
	}

	#region JSON
	/// <summary>
	/// Objects become Dictionary&lt;string, object&gt;, arrays ArrayList, whole numbers long, other
	/// numbers double, strings string, booleans bool and null null.
	/// </summary>
	public static Dictionary<string, object> JsonToDictionary(JSONObject json)
	{
		return JsonToObject(json) as Dictionary<string, object>;
	}

	static object JsonToObject(JSONObject json)
	{
		switch (json.type)
		{
		case JSONObject.Type.OBJECT:
			Dictionary<string, object> dic = new Dictionary<string, object>();
			for (int i = 0; i < json.list.Count; i++)
			{
				dic[json.keys[i]] = JsonToObject(json.list[i]);
			}
			return dic;
		case JSONObject.Type.ARRAY:
			ArrayList list = new ArrayList();
			foreach (JSONObject item in json.list)
			{
				list.Add(JsonToObject(item));
			}
			return list;
		case JSONObject.Type.STRING:
			return json.str;
		case JSONObject.Type.NUMBER:
			if (json.useInt)
				return json.i;
			return json.n;
		case JSONObject.Type.BOOL:
			return json.b;
		default:
			return null;
		}
	}

	static object getValue(Dictionary<string, object> dic, string key)
	{
		if (dic == null || dic.ContainsKey(key) == false)
			return null;
		return dic[key];
	}

	// Missing key, null or "" gives 0; numbers given as text are parsed; fractions are cut.
	public static int convertObjectToInt(Dictionary<string, object> dic, string key)
	{
		return convertObjectToInt(getValue(dic, key));
	}

	public static int convertObjectToInt(object value)
	{
		return (int)convertObjectToDouble(value);
	}

	static double convertObjectToDouble(object value)
	{
		if (value == null || value.Equals(string.Empty))
			return 0;
		return Convert.ToDouble(value, CultureInfo.InvariantCulture);
	}

	public static float convertObjectToFloat(Dictionary<string, object> dic, string key)
	{
		return (float)convertObjectToDouble(getValue(dic, key));
	}

	// true, "true" or a number other than 0 (also as text) give true.
	public static bool convertObjectToBool(Dictionary<string, object> dic, string key)
	{
		object value = getValue(dic, key);
		bool result;
		if (value is string && bool.TryParse((string)value, out result))
			return result;
		return convertObjectToDouble(value) != 0;
	}

	// Missing key or null gives "".
	public static string convertObjectToString(Dictionary<string, object> dic, string key)
	{
		return convertObjectToString(getValue(dic, key));
	}

	public static string convertObjectToString(object value)
	{
		if (value == null)
			return string.Empty;
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	// Missing key, null or a value that is not a list gives null.
	public static ArrayList convertObjectToArray(Dictionary<string, object> dic, string key)
	{
		return convertObjectToArray(getValue(dic, key));
	}

	public static ArrayList convertObjectToArray(object value)
	{
		return value as ArrayList;
	}

	// Missing key, null or a value that is not an object gives null.
	public static Dictionary<string, object> convertObjectToDictionary(Dictionary<string, object> dic, string key)
	{
		return convertObjectToDictionary(getValue(dic, key));
	}

	public static Dictionary<string, object> convertObjectToDictionary(object value)
	{
		return value as Dictionary<string, object>;
	}
	#endregion

	#region String
	// Server texts write line breaks as the two characters \n.
	public static string convertStringNewLine(string text)
	{
		return text.Replace("\\n", "\n");
	}

	// Server URLs come with escaped slashes (\/).
	public static string convertStringURL(string url)
	{
		return url.Replace("\\", string.Empty);
	}
	#endregion

	#region Time
	// Seconds since 1970-01-01 UTC on the device clock.
	public static long getNowTimeStamp()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	// The device timestamp plus the given seconds.
	public static long getNowTimeStamp(int addSeconds)
	{
		return getNowTimeStamp() + addSeconds;
	}

	// Hours from UTC of the server's calendar for each language.
	static int getTimeZoneHour()
	{
		switch ((GameConfig.ELanguageType)GameConfig.Language)
		{
		case GameConfig.ELanguageType.KO:
		case GameConfig.ELanguageType.JP:
			return 9;
		default:
			return 0;
		}
	}

	// The server's present time, as a local date of the language's time zone.
	public static DateTime getNowDateByLanguage()
	{
		long serverTime = getNowTimeStamp() - get_Server_SyncTime;
		return new DateTime(1970, 1, 1).AddSeconds(serverTime).AddHours(getTimeZoneHour());
	}

	// The next time the clock shows the given hour: today if that is still ahead, else tomorrow.
	public static DateTime getCalcResetTimer(int hour)
	{
		DateTime now = getNowDateByLanguage();
		DateTime reset = now.Date.AddHours(hour);
		if (reset <= now)
		{
			reset = reset.AddDays(1);
		}
		return reset;
	}
	#endregion

	#region Device ID
	// The id made on first use is kept in PlayerPrefs.
	public static string GetUniqueID()
	{
		string id = PlayerPrefs.GetString(KEY_UNIQUE_ID, string.Empty);
		if (id.Length == 0)
		{
			id = NewUniqueID();
		}
		return id;
	}

	public static string GetSubID()
	{
		string id = PlayerPrefs.GetString(KEY_SUB_ID, string.Empty);
		if (id.Length == 0)
		{
			id = NewSubID();
		}
		return id;
	}

	public static string NewUniqueID()
	{
		string id = Guid.NewGuid().ToString("N");
		SetUniqueID(id);
		return id;
	}

	public static string NewSubID()
	{
		string id = Guid.NewGuid().ToString("N");
		SetSubID(id);
		return id;
	}

	public static void SetUniqueID(string id)
	{
		PlayerPrefs.SetString(KEY_UNIQUE_ID, id);
		PlayerPrefs.Save();
	}

	public static void SetSubID(string id)
	{
		PlayerPrefs.SetString(KEY_SUB_ID, id);
		PlayerPrefs.Save();
	}
	#endregion

	#region File
	// Full path of the first file with that name under the folder, or "" when there is none.
	public static string findFile(string path, string fileName)
	{
		if (Directory.Exists(path) == false)
			return string.Empty;
		string[] files = Directory.GetFiles(path, fileName, SearchOption.AllDirectories);
		if (files.Length == 0)
			return string.Empty;
		return files[0];
	}

	public static void writeByteToFile(byte[] bytes, string path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}

	// Cache file of a downloaded URL: its file name under persistentDataPath.
	public static string getUrlToFilePath(string url)
	{
		return Path.Combine(Application.persistentDataPath, Path.GetFileName(new Uri(url).AbsolutePath));
	}

	public static void removeInternalPathAllFile()
	{
		DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
		foreach (FileInfo file in dir.GetFiles())
		{
			file.Delete();
		}
		foreach (DirectoryInfo sub in dir.GetDirectories())
		{
			sub.Delete(true);
		}
	}
	#endregion

	#region Log
	public static void Log(string title, Vector3 value)
	{
		Debug.Log(title + " : " + value);
	}

	public static void Log(Dictionary<string, string> dic)
	{
		foreach (KeyValuePair<string, string> pair in dic)
		{
			Debug.Log(pair.Key + " = " + pair.Value);
		}
	}
	#endregion
}
