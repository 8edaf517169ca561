using UnityEngine;

/// <summary>
/// World-map item that tweens its scale while pressed, based on the scale taken in Start. A
/// disabled item does not scale; subclasses also skip their click while disabled.
/// </summary>
public class ScrollMapItem_ScaleButton : ScrollMapItem
{
	/// <summary>
	/// Transform that will be scaled. If none is specified, this transform is used.
	/// </summary>
	public Transform tweenTarget;

	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	protected bool disable = false;
	Vector3 mScale;
	bool mStarted = false;

	public void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null)
				tweenTarget = transform;
			mScale = tweenTarget.localScale;
		}
	}

	public override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);

		if (disable == false)
		{
			if (!mStarted) Start();

			TweenScale ts = TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale);
			ts.method = UITweener.Method.EaseInOut;
		}
	}
}
