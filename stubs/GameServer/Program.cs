// Stand-in for the game's HTTP server (not rebuilt): a console program that answers the client's encrypted
// requests on 127.0.0.1 from the JSON files in its data folder. Usage: GameServer [--port N] [--data DIR] [--set DIR]
// (--set: a second data set over the data, e.g. data_newplayer, whose missing files come from the data)
using System;
using System.Threading;

public static class GameServerProgram
{
	public static void Main(string[] args)
	{
		int port = 8080;
		string dataDir = null;
		string setDir = null;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--data") dataDir = args[++i];
			else if (args[i] == "--set") setDir = args[++i];
		}
		GameServer server = GameServer.Start(port, dataDir, setDir);
		Console.WriteLine("listening on http://127.0.0.1:" + server.Port + "/ data " + server.DataDir + (setDir == null ? "" : " set " + server.SetDir));
		// Runs until the process is killed (stdin is not watched, so it also runs in the background).
		Thread.Sleep(Timeout.Infinite);
	}
}
