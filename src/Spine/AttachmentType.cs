/*
 * Four lowercase attachment kinds, numbered region 0 through skinnedmesh 3.
 */
namespace Spine
{
	public enum AttachmentType
	{
		region, boundingbox, mesh, skinnedmesh
	}
}
