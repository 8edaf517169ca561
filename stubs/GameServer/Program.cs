// Stand-in for the game's HTTP server (not rebuilt): a console program that answers the client's encrypted
// requests on 127.0.0.1 from the JSON files in its data folder, and runs the arena (SmartFox) server stand-in.
// Usage: GameServer [--port N] [--data DIR] [--set DIR] [--arena-port N] [--arena-users N]
// (--set: a second data set over the data, e.g. data_newplayer, whose missing files come from the data;
// --arena-port: the arena server's TCP port, default GameConfig's SmartFoxPort; --arena-users: players an arena room holds, default 2)
using System;
using System.Threading;

public static class GameServerProgram
{
	public static void Main(string[] args)
	{
		int port = 8080;
		string dataDir = null;
		string setDir = null;
		int arenaPort = GameConfig.getServerInfo().SmartFoxPort;
		int arenaUsers = 2;
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--data") dataDir = args[++i];
			else if (args[i] == "--set") setDir = args[++i];
			else if (args[i] == "--arena-port") arenaPort = int.Parse(args[++i]);
			else if (args[i] == "--arena-users") arenaUsers = int.Parse(args[++i]);
		}
		GameServer server = GameServer.Start(port, dataDir, setDir);
		Console.WriteLine("listening on http://127.0.0.1:" + server.Port + "/ data " + server.DataDir + (setDir == null ? "" : " set " + server.SetDir));
		ArenaServer arena = ArenaServer.Start(arenaPort);
		arena.RoomUsers = arenaUsers;
		Console.WriteLine("arena on 127.0.0.1:" + arena.Port + ", " + arena.RoomUsers + " users a room");
		// Runs until the process is killed (stdin is not watched, so it also runs in the background).
		Thread.Sleep(Timeout.Infinite);
	}
}
