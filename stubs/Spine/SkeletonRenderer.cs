// Stand-in for the Spine runtime's SkeletonRenderer: holds the character's placeholder skeleton; nothing is drawn.
using UnityEngine;
using Spine;

public class SkeletonRenderer : MonoBehaviour
{
	// A blank placeholder (there is no skeleton file to load); Reset replaces it with a fresh one.
	// Each component, clones included, makes its own.
	private Skeleton m_skeleton = new Skeleton();

	public Skeleton skeleton
	{
		get { return m_skeleton; }
	}

	public virtual void Reset()
	{
		m_skeleton = new Skeleton();
	}
}
