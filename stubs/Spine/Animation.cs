// Stand-in for the Spine runtime's Animation: the key search the timelines use and the placeholder animation length.
namespace Spine
{
	public class Animation
	{
		// There are no skeleton files: every animation, whatever its name, lasts this long (seconds)
		// and carries no keys or events.
		internal const float PlaceholderDuration = 1f;

		// Keys are stored flat, step floats per key, the key time first. Returns the index of the
		// first key whose time is after target (never the first key). The caller makes sure target
		// lies between the first and the last key time.
		public static int binarySearch(float[] values, float target, int step)
		{
			int low = 1;
			int high = values.Length / step - 1;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				if (values[mid * step] > target)
					high = mid;
				else
					low = mid + 1;
			}
			return low * step;
		}
	}
}
