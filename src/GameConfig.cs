using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// Build settings: language, market, OS and the server addresses. The addresses of each server
/// type come from GameConfig.json next to the program; the player's server address, when given,
/// replaces the scheme://host:port part of the three URLs.
/// </summary>
public class GameConfig
{
	public enum eServerType
	{
		DevelopmentServer,
		DevServer,
		TestServer,
		RealServer,
		RealServer_1,
		RealServer_2,
	}

	// Language is kept as an int (sheet version keys and the "language" param use the number).
	public enum ELanguageType
	{
		KO = 0,
		EN = 1,
		JP = 2,
	}

	public enum eMarketType
	{
		GooglePlay = 1,
	}

	public class ServerInfo
	{
		public string WebURL;
		public string InfoURL;
		public string PageURL;
		public string ClientVersion;
		public string SmartFoxHost;
		public int SmartFoxPort;

		// The version a state 6 reply names becomes the client's version.
		public void setVersion(string version)
		{
			ClientVersion = version;
		}
	}

	private const string SettingsFile = "GameConfig.json";

	private static ServerInfo s_ServerInfo = null;
	private static string s_Address = null;
	private static eServerType s_ServerType;
	private static int s_Language = (int)ELanguageType.JP;

	// The server choice screen sets it; its addresses are read on the next getServerInfo.
	public static eServerType ServerType = eServerType.RealServer;
	public static eMarketType Market = eMarketType.GooglePlay;
	public static string OS = "android";

	// Read from the settings; the language screen sets the player's choice.
	public static int Language
	{
		get
		{
			getServerInfo();
			return s_Language;
		}
		set
		{
			getServerInfo();
			s_Language = value;
		}
	}

	public static ServerInfo getServerInfo()
	{
		// Loaded again only when the player is pointed at another server address or type.
		if (s_ServerInfo == null || s_Address != Player.Settings.ServerAddress || s_ServerType != ServerType)
		{
			s_Address = Player.Settings.ServerAddress;
			s_ServerType = ServerType;
			s_ServerInfo = load(Path.Combine(AppContext.BaseDirectory, SettingsFile));
		}
		// The player's arena server port, when given, replaces the settings' one.
		if (Player.Settings.SmartFoxPort != 0)
			s_ServerInfo.SmartFoxPort = Player.Settings.SmartFoxPort;
		return s_ServerInfo;
	}

	private static ServerInfo load(string path)
	{
		ServerInfo info = new ServerInfo();
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
		{
			JsonElement root = doc.RootElement;
			s_Language = root.GetProperty("Language").GetInt32();
			info.ClientVersion = root.GetProperty("ClientVersion").GetString();
			JsonElement server = root.GetProperty("Servers").GetProperty(ServerType.ToString());
			info.WebURL = server.GetProperty("WebURL").GetString();
			info.InfoURL = server.GetProperty("InfoURL").GetString();
			info.PageURL = server.GetProperty("PageURL").GetString();
			info.SmartFoxHost = root.GetProperty("SmartFoxHost").GetString();
			info.SmartFoxPort = root.GetProperty("SmartFoxPort").GetInt32();
		}

		string address = Player.Settings.ServerAddress;
		if (string.IsNullOrEmpty(address) == false)
		{
			info.WebURL = replaceAddress(info.WebURL, address);
			info.InfoURL = replaceAddress(info.InfoURL, address);
			info.PageURL = replaceAddress(info.PageURL, address);
		}
		return info;
	}

	// "http://127.0.0.1:8080/api/" with "http://127.0.0.1:5123" gives "http://127.0.0.1:5123/api/".
	private static string replaceAddress(string url, string address)
	{
		Uri uri = new Uri(url);
		return address.TrimEnd('/') + uri.PathAndQuery;
	}
}
