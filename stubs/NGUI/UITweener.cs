// Stand-in for NGUI's UITweener: runs a tween from 0 to 1 over its duration, one step per frame, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseInOut,
	}

	Method mMethod = Method.Linear;
	float mDuration = 1f;
	float mFactor;

	public Method method
	{
		get { return mMethod; }
		set { mMethod = value; }
	}

	// The tween of type T on the object (added if missing), set back to its start.
	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.mDuration = duration;
		comp.mFactor = 0f;
		return comp;
	}

	// Runs from the next frame; a zero duration reaches the end at once.
	protected void Run()
	{
		enabled = true;
		if (mDuration <= 0f)
		{
			mFactor = 1f;
			Sample(1f);
			enabled = false;
		}
	}

	protected void Update()
	{
		mFactor = mDuration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / mDuration) : 1f;
		Sample(mFactor);
		if (mFactor >= 1f)
			enabled = false;
	}

	void Sample(float factor)
	{
		float val = factor;
		if (mMethod == Method.EaseInOut)
		{
			// Smooth in and out: half a cosine wave from 0 to 1.
			val = 0.5f - 0.5f * Mathf.Cos(factor * Mathf.PI);
		}
		OnUpdate(val);
	}

	protected abstract void OnUpdate(float factor);
}
