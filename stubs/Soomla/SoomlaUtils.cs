// Stand-in for Soomla's SoomlaUtils: its log calls write one line to standard error.
using System;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogDebug(string tag, string message)
		{
			Console.Error.WriteLine("SOOMLA " + tag + " " + message);
		}

		public static void LogError(string tag, string message)
		{
			Console.Error.WriteLine("SOOMLA ERROR " + tag + " " + message);
		}
	}
}
