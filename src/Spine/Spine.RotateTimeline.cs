using System.Collections.Generic;

namespace Spine {
	/// <summary>
	/// Keyframes are stored flat as time/angle pairs in ascending time order.
	/// </summary>
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames; // time, angle, ...

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two floats per keyframe, so 4 keyframes take 8 floats.
			frames = new float[frameCount << 1];
		}

		public int BoneIndex {
			set { this.boneIndex = value; }
			get { return boneIndex; }
		}

		public float[] Frames {
			set { this.frames = value; }
			get { return frames; }
		}

		/// <summary>Sets the time and angle of the specified keyframe.</summary>
		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = angle;
		}

		/// <summary>Poses the skeleton at the specified time for this timeline.</summary>
		override public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			// Before the first key, the bone is left untouched.
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];

            if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// The step from the current rotation to setup plus the last key, wrapped into
				// [-180, 180] so the bone turns the short way (350 becomes -10). alpha then blends
				// it in.
				float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180)
					amount -= 360;
				while (amount < -180)
					amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 2);
			float prevFrameValue = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// Keys at 0 and 1 with time 0.25 give 1 - (0.25 - 1)/(0 - 1) = 0.25. The value is
			// clamped to [0, 1] before the curve is applied.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// The key-to-key delta is wrapped so interpolation goes the short way: 170 to -170
			// gives -340, which becomes +20.
			float amt = frames[frameIndex + FRAME_VALUE] - prevFrameValue;
			while (amt > 180)
				amt -= 360;
			while (amt < -180)
				amt += 360;
			// A second wrap keeps the correction from the current rotation within a half turn.
			amt = bone.data.rotation + (prevFrameValue + amt * percent) - bone.rotation;
			while (amt > 180)
				amt -= 360;
			while (amt < -180)
				amt += 360;
			bone.rotation += amt * alpha;
		}
	}
}
