// Stand-in for UnityEngine's Application, Screen, Debug, Caching and GUIUtility statics: values held, nothing shown.
using System;
using System.IO;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Application
	{
		static string s_dataPath;

		/// <summary>Setting: env GAME_DATA, else ./gamedata (full path).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_dataPath == null)
					s_dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "gamedata");
				Directory.CreateDirectory(s_dataPath);
				return s_dataPath;
			}
			set { s_dataPath = value == null ? null : Path.GetFullPath(value); }
		}

		/// <summary>
		/// Prints the URL to the console; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); }

		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 960 by 640 here, where Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}

	public static class Debug
	{
		public static bool developerConsoleVisible { get; set; }
		public static bool isDebugBuild { get { return false; } }
	}

	public static class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		public static bool ready { get { return true; } }
	}

	public static class GUIUtility
	{
		// The clipboard: holds the copied text.
		public static string systemCopyBuffer { get; set; } = "";
	}
}
