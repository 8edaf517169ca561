// Stand-in for the Spine runtime's SkeletonAnimation: plays placeholder animations by name on one track, advanced by the frame loop.
using UnityEngine;
using Spine;

public class SkeletonAnimation : SkeletonRenderer
{
	public bool loop;
	public float timeScale = 1f;

	private string m_animationName;
	private Spine.AnimationState m_state = new Spine.AnimationState();

	public Spine.AnimationState state
	{
		get { return m_state; }
	}

	// Setting a new name starts that animation with the current loop flag; null stops the track.
	// Setting the name already playing changes nothing.
	public string AnimationName
	{
		get { return m_animationName; }
		set
		{
			if (value == m_animationName)
				return;
			m_animationName = value;
			if (value == null)
				state.ClearTrack();
			else
				state.SetAnimation(value, loop);
		}
	}

	// A fresh skeleton and a fresh state: listeners of the old state are dropped.
	public override void Reset()
	{
		base.Reset();
		m_state = new Spine.AnimationState();
		m_animationName = null;
	}

	public void Update()
	{
		state.Update(Time.deltaTime * timeScale);
	}
}
