// Stand-in for NGUI's TweenScale: moves the object's local scale from where it is to the target scale.
using UnityEngine;

public class TweenScale : UITweener
{
	Vector3 mFrom = Vector3.one;
	Vector3 mTo = Vector3.one;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Prepare<TweenScale>(go, duration);
		comp.mFrom = go.transform.localScale;
		comp.mTo = scale;
		comp.Run();
		return comp;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localScale = mFrom * (1f - factor) + mTo * factor;
	}
}
