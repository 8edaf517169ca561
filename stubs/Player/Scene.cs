// Stand-in for the first scene of the game's project: the objects Unity would load before the first frame.
namespace Player
{
	public static class Scene
	{
		public static void Build()
		{
			// filled by the start issue
		}
	}
}
