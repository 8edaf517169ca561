// Stand-in for the player's settings (host side, not a Unity API): where the game's server and the arena server are.
namespace Player
{
	public static class Settings
	{
		/// <summary>The game server's address: --server, else env GAME_SERVER, else http://127.0.0.1:8080/.</summary>
		public static string ServerAddress = "http://127.0.0.1:8080/";

		/// <summary>The arena (SmartFox) server's port: --smartfox-port, else env GAME_SMARTFOX_PORT, else 0 (GameConfig's).</summary>
		public static int SmartFoxPort = 0;
	}
}
