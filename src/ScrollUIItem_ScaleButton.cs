using UnityEngine;

/// <summary>
/// List item that also tweens its scale on press and hover, based on the scale taken in Start.
/// </summary>
public class ScrollUIItem_ScaleButton : ScrollUIItem
{
	/// <summary>
	/// Transform that will be scaled. If none is specified, the background is used.
	/// </summary>

	public Transform tweenTarget;

	/// <summary>
	/// Size when the mouse hovers over the element.
	/// </summary>

	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);

	/// <summary>
	/// Size when the element gets pressed.
	/// </summary>

	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	/// <summary>
	/// Duration of the tween animation.
	/// </summary>

	public float duration = 0.2f;

	protected bool disable = false;
    Vector3 mScale;
    bool mStarted = false;

	public void Start()
	{
		// The guard lets OnPress or OnHover call Start before Unity does without taking the base
		// scale again.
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

		if(disable == false)
		{
			if (!mStarted) Start();

			if (tweenTarget != null)
			{
				// On release, the item goes back to hover scale if still highlighted, otherwise to
				// its rest scale.
				TweenScale ts = TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) :
					(UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale));
				ts.method = UITweener.Method.EaseInOut;
			}
		}
	}

	public void OnHover(bool isOver)
	{
		if(disable == false)
		{
			if (!mStarted) Start();

			// Unlike OnPress, there is no null check here, and tweenTarget falls back to this
			// transform.
			TweenScale ts = TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale);
			ts.method = UITweener.Method.EaseInOut;
		}
	}
}
