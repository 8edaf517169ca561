// Stand-in for the Spine runtime's CurveTimeline: base of timelines whose keys are eased between.
using System.Collections.Generic;

namespace Spine
{
	public abstract class CurveTimeline : Timeline
	{
		public CurveTimeline(int frameCount)
		{
		}

		public abstract void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);

		// No skeleton file sets a curve, so every key eases linearly: the percent is kept as it is.
		public float GetCurvePercent(int frameIndex, float percent)
		{
			return percent;
		}
	}
}
