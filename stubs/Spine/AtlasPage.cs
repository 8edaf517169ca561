// Stand-in for the Spine runtime's AtlasPage: named only by TextureLoader; no atlas is ever read.
namespace Spine
{
	public class AtlasPage
	{
	}
}
