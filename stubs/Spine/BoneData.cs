// Stand-in for the Spine runtime's BoneData: the bone's setup rotation.
namespace Spine
{
	public class BoneData
	{
		public float rotation;
	}
}
