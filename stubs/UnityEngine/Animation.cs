// Stand-in for Unity's legacy Animation and AnimationState: the clips have no data, so a played clip ends at once.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return 0f; } }
		public float normalizedTime { get; set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_states.TryGetValue(name, out s)) m_states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying { get { return false; } }

		public bool IsPlaying(string name) { return false; }

		public bool Play() { return true; }

		public bool Play(string animation) { return true; }

		public void Stop() { }
	}
}
