// Stand-in for the player's settings (host side, not a Unity API): where the game's server is.
namespace Player
{
	public static class Settings
	{
		/// <summary>The game server's address: --server, else env GAME_SERVER, else http://127.0.0.1:8080/.</summary>
		public static string ServerAddress = "http://127.0.0.1:8080/";
	}
}
