// Stand-in for the Spine runtime's AnimationState: one track playing a placeholder animation by name; raises Complete as it ends or loops.
namespace Spine
{
	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		public event CompleteDelegate Complete;
		// Placeholder animations carry no events, so this is never raised.
		public event EventDelegate Event;

		private string m_animation;
		private bool m_loop;
		private float m_time;

		internal void SetAnimation(string name, bool loop)
		{
			m_animation = name;
			m_loop = loop;
			m_time = 0f;
		}

		internal void ClearTrack()
		{
			m_animation = null;
		}

		// A looping animation completes each time it passes the end of a loop (loopCount counts the
		// loops done); a one-shot completes once when it reaches its end and then holds.
		internal void Update(float delta)
		{
			if (m_animation == null)
				return;

			float duration = Animation.PlaceholderDuration;
			float lastTime = m_time;
			m_time += delta;

			int loopCount;
			if (m_loop)
			{
				loopCount = (int)(m_time / duration);
				if (loopCount == (int)(lastTime / duration))
					return;
			}
			else
			{
				if (lastTime >= duration || m_time < duration)
					return;
				loopCount = 1;
			}

			// The listeners may start another animation; nothing here runs after them.
			if (Complete != null)
				Complete(this, 0, loopCount);
		}
	}
}
