using Spine;
using Xunit;

namespace Game.Tests
{
	public class SpineRotateTimelineTests
	{
		// Keys at 350 and 10 degrees: halfway between them is 0 (the short way across 360),
		// not 180 (the long way back through the half turn).
		[Fact]
		public void MidwayBetweenKeysAcrossZeroTurnsTheShortWay()
		{
			Skeleton skeleton = new Skeleton();
			Bone bone = new Bone();
			skeleton.bones.Add(bone);

			RotateTimeline timeline = new RotateTimeline(2);
			timeline.BoneIndex = 0;
			timeline.SetFrame(0, 0f, 350f);
			timeline.SetFrame(1, 1f, 10f);

			timeline.Apply(skeleton, 0f, 0.5f, null, 1f);

			Assert.Equal(0f, bone.rotation, 3);
		}
	}
}
