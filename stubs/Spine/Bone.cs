// Stand-in for the Spine runtime's Bone: its setup data and current rotation, posed by timelines.
namespace Spine
{
	public class Bone
	{
		public BoneData data = new BoneData();
		public float rotation;
	}
}
